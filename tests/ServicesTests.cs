/*
 * These tests check sign-in, ads, cloud save, achievements, the shop and the coin counter. They
 * read flags that the ad views and PlayGamesPlatform expose, and they turn store payment on
 * through StoreStandIn.PayNextPurchases. Coins reads the four digit images one by one so that what
 * the counter shows can be compared with the Coin pref. Relaunch keeps the same save folder, so
 * prefs saved before it survive, while DeleteAll followed by Save starts the next launch as a
 * first one.
 */
using System;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sign-in, banner, cloud save, exit panel ad, achievements, rewarded ad, shop and coin counter.
/// </summary>
public class ServicesTests : HostTest
{
    /// <summary>
    /// The digits the counter shows, leading hidden digits left out.
    /// </summary>
    string Coins()
    {
        string shown = "";
        foreach (string digit in new[] { "num1000Img", "num100Img", "num10Img", "num1Img" })
        {
            Image img = Find(digit).GetComponent<Image>();
            // The first three characters of each sprite name are dropped, so "num7" gives "7". A
            // hidden digit adds nothing, so 42 reads "42" rather than "0042".
            shown += img.enabled ? img.sprite.name.Substring(3) : "";
        }
        return shown;
    }

    [Fact]
    public void StartUpLoadsTheStagesSignsInAndShowsTheBanner()
    {
        Assert.Equal("Main", Scene);
        Assert.True(DataBase.GetInstance.mapData.ContainsKey("1001"));
        Assert.True(Social.localUser.authenticated);
        Assert.True(BannerView.Shown);
    }

    [Fact]
    public void FirstLaunchRestoresTheCloudOrGivesStartingCoins()
    {
        // A first launch on a reachable network with nothing in the cloud starts at 15 coins.
        Assert.Equal("15", Coins());
        PlayerPrefs.SetInt("Coin", 123);
        PlayerPrefs.SetInt("1001", 1);
        // The short wait lets the upload finish before the prefs are wiped. The next launch then
        // finds no local data and restores 123 coins and stage 1001 from the cloud.
        GPGSMng.GetInstance.SaveToCloud();
        Wait(0.2f);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Relaunch();
        Assert.Equal("123", Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("1001"));

        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Offline, the first launch cannot reach the cloud and falls back to the 15 starting
        // coins. Reachability is set back right after so the steps that follow run online.
        Application.internetReachability = NetworkReachability.NotReachable;
        Relaunch();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal("15", Coins());
        Assert.False(PlayerPrefs.HasKey("1001"));

        // Once a Coin value is saved locally, the relaunch shows that value, 42, rather than the
        // cloud's 123.
        PlayerPrefs.SetInt("Coin", 42);
        PlayerPrefs.Save();
        Relaunch();
        Assert.Equal("42", Coins());
    }

    [Fact]
    public void BackKeyOpensTheExitPanelWithItsAdAndClosesIt()
    {
        // Escape opens the exit panel and swaps the banner for the native ad. A second Escape
        // reverses both.
        Cmd("key Escape");
        Assert.NotNull(Find("exitPanel"));
        Assert.True(NativeExpressAdView.Shown);
        Assert.False(BannerView.Shown);

        Cmd("key Escape");
        Assert.Null(Find("exitPanel"));
        Assert.False(NativeExpressAdView.Shown);
        Assert.True(BannerView.Shown);
    }

    [Fact]
    public void AchievementsButtonOpensTheAchievementsAndPostsAreReported()
    {
        Cmd("press achievementBtn");
        Assert.True(PlayGamesPlatform.Instance.AchievementsUIShown);

        // Posting reports the achievement at 100 percent after a brief wait.
        GPGSMng.GetInstance.PostAchievement(GoogleAchievements.Achievements.achievement_jungle_master);
        Wait(0.1f);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.ReportedAchievements[GoogleAchievements.Achievements.achievement_jungle_master]);
    }

    [Fact]
    public void CounterShowsUpToFourDigitsAndPlusEffectsForKnownAmounts()
    {
        CoinView coinView = DataBase.GetInstance.coinView;
        // The counter caps at four digits, so 12345 shows as 9999.
        coinView.NumChage(7);
        Assert.Equal("7", Coins());
        coinView.NumChage(1234);
        Assert.Equal("1234", Coins());
        coinView.NumChage(12345);
        Assert.Equal("9999", Coins());

        // A live effect blocks the next one, so 120 showing means 7 showed nothing.
        coinView.PlusCoinAni(7);
        coinView.PlusCoinAni(120);
        Assert.NotNull(Find("coinView/plus120Obj(Clone)"));
        // Within three seconds the effect has removed itself.
        Wait(3);
        Assert.Null(Find("coinView/plus120Obj(Clone)"));
    }

    [Fact]
    public void ShopPurchasesAddCoinsOnlyWhenPaid()
    {
        // Payment is off at first, so the press leaves the coins at 15 and the shop still open.
        Cmd("press inAppShopOnBtn");
        Cmd("press coin40Btn");
        Wait(1);
        Assert.Equal(15, PlayerPrefs.GetInt("Coin"));
        Assert.NotNull(Find("inAppShop"));

        // Each paid pack adds its coins to the pref at once, so the totals run 55, 175 and 525. It
        // shows its Get animation, and after five seconds the counter matches while the shop and
        // the animation are gone.
        StoreStandIn.PayNextPurchases = true;
        int total = 15;
        foreach (int coins in new[] { 40, 120, 350 })
        {
            Cmd("press inAppShopOnBtn");
            Cmd("press coin" + coins + "Btn");
            total += coins;
            Assert.Equal(total, PlayerPrefs.GetInt("Coin"));
            Assert.NotNull(Find("inAppEventAniObj(Clone)/Get" + coins + "CoinObj"));
            Wait(5);
            Assert.Equal(total.ToString(), Coins());
            Assert.Null(Find("inAppShop"));
            Assert.Null(Find("inAppEventAniObj(Clone)"));
        }
    }

    [Fact]
    public void RewardedAdUnlocksAfterTheCountdownAndGivesFiveCoins()
    {
        // The stamp is written with DateTime.ToString, so it is in the current culture's format.
        // An ad viewed just now keeps the button disabled.
        PlayerPrefs.SetString("LastAdViewTime", DateTime.Now.ToString());
        Cmd("press inAppShopOnBtn");
        Assert.False(Find("rewardAdBtn").GetComponent<Button>().interactable);
        Cmd("press shopCloseBtn");
        Wait(1);

        // Three minutes back is past the cooldown, so the ad can play. The pref gains 5 at once,
        // while the counter still shows 15 until 1.5 s later, when the plus effect appears.
        PlayerPrefs.SetString("LastAdViewTime", DateTime.Now.AddMinutes(-3).ToString());
        Cmd("press inAppShopOnBtn");
        Assert.True(Find("rewardAdBtn").GetComponent<Button>().interactable);
        Cmd("press rewardAdBtn");
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("15", Coins());
        Wait(1.5f);
        Assert.Equal("20", Coins());
        Assert.NotNull(Find("coinView/plus5Obj(Clone)"));

        // Watching the ad restarts the cooldown, so the button is disabled and its timer is shown.
        Cmd("press inAppShopOnBtn");
        Assert.False(Find("rewardAdBtn").GetComponent<Button>().interactable);
        Assert.NotNull(Find("adCountTimer"));
    }
}
