using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GoogleMobileAds.Api;

/// <summary>
/// Play Games sign-in, achievements, cloud save and AdMob ads.
/// </summary>
public class GPGSMng : Singleton<GPGSMng>
{
    public delegate void loadSuccessDelegate(bool success);

    public loadSuccessDelegate loadSuccess = null;

    // Placeholders; each must be replaced with the ID registered for this app.
    const string appId = "YOUR_ADMOB_APP_ID";
    const string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    const string nativeAdUnitId = "YOUR_NATIVE_AD_UNIT_ID";
    const string rewardBasedVideoAdUnitId = "YOUR_REWARD_BASED_VIDEO_AD_UNIT_ID";
    const string saveFileName = "GameData";

    // The coin that flies to the counter after a rewarded video.
    public GameObject coinAnimationObj;

    private BannerView bannerView;
    private NativeExpressAdView nativeAdView;
    private RewardBasedVideoAd rewardBasedVideo;

    public void InitializeGPGS()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void LoginGPGS()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Login " + (success ? "success" : "fail"));
        });
    }

    /// <summary>
    /// Creates and loads the top banner, the exit panel's ad and the rewarded video. The banner and
    /// the exit panel's ad stay hidden until AdmobOn / NativeAdOn.
    /// </summary>
    public void AdmobStart()
    {
        MobileAds.Initialize(appId);

        bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Top);
        bannerView.Hide();
        bannerView.LoadAd(new AdRequest.Builder().Build());

        nativeAdView = new NativeExpressAdView(nativeAdUnitId, AdSize.MediumRectangle, AdPosition.Center);
        nativeAdView.Hide();
        nativeAdView.LoadAd(new AdRequest.Builder().Build());

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestRewardBasedVideo();
    }

    // The ads are created one frame after start-up, so the calls below may come before them.
    public void AdmobOn()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void AdmobOff()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void NativeAdOn()
    {
        if (nativeAdView != null)
        {
            nativeAdView.Show();
        }
    }

    public void NativeAdOff()
    {
        if (nativeAdView != null)
        {
            nativeAdView.Hide();
        }
    }

    public void ShowAchievementPanel()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            LoginGPGS();
        }
    }

    public void PostAchievement(string id)
    {
        Social.ReportProgress(id, 100.0, (bool success) =>
        {
            Debug.Log("Achievement " + id + (success ? " posted" : " not posted"));
        });
    }

    /// <summary>
    /// False while not signed in. Otherwise the read starts and its result arrives on a later frame
    /// through loadSuccess, after the saved text has been written to PlayerPrefs.
    /// </summary>
    public bool LoadFromCloud()
    {
        if (!Social.localUser.authenticated)
        {
            return false;
        }

        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveFileName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, OnLoadGameOpened);
        return true;
    }

    void OnLoadGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
        }
        else
        {
            LoadEnd(false);
        }
    }

    /// <summary>
    /// An empty saved game (first play on any device) counts as a failed load.
    /// </summary>
    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        bool success = status == SavedGameRequestStatus.Success && data != null && data.Length > 0;

        if (success)
        {
            DataBase.GetInstance.StringToGameData(Encoding.UTF8.GetString(data));
        }

        LoadEnd(success);
    }

    void LoadEnd(bool success)
    {
        Debug.Log("Cloud load " + (success ? "success" : "fail"));

        if (loadSuccess != null)
        {
            loadSuccess(success);
        }
    }

    public void SaveToCloud()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveFileName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, OnSaveGameOpened);
    }

    void OnSaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            Debug.Log("Cloud save fail");
            return;
        }

        byte[] data = Encoding.UTF8.GetBytes(DataBase.GetInstance.GameDataToString());
        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().Build();
        PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, update, data, (SavedGameRequestStatus writeStatus, ISavedGameMetadata written) =>
        {
            Debug.Log("Cloud save " + (writeStatus == SavedGameRequestStatus.Success ? "success" : "fail"));
        });
    }

    public bool GetRewardBasedVideoReady()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    public void ShowRewardBasedVideo()
    {
        if (GetRewardBasedVideoReady())
        {
            rewardBasedVideo.Show();
        }
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoAdUnitId);
    }

    /// <summary>
    /// Adds the ad coins and starts the coin flight; the counter shows them when the coin lands.
    /// </summary>
    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.Log("Reward " + args.Amount + ", coin +" + DataBase.adViewCoin);

        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + DataBase.adViewCoin);
        PlayerPrefs.Save();
        SaveToCloud();

        GameObject coinObj = Instantiate(coinAnimationObj);
        coinObj.SetActive(true);
        coinObj.transform.SetParent(DataBase.GetInstance.curUiObj.transform);
        coinObj.transform.localPosition = new Vector3(0, 0);
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }
}
