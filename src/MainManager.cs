/*
 * Drives the title screen: it restores or seeds the player's coin count on launch, opens the map
 * selection panel and moves on to the chosen map. Start clears the popup hook, preloads the "List"
 * scene without activating it, and runs FirstStartCheck, which on a first launch tries a cloud
 * load through FirstGameDataLoad and GameDataLoadEnd before showing the start button. Map choice
 * flows from changeMapImg into curSelectMap and DataBase.curMap, and _GoList either loads a
 * one-time intro scene or lets the preloaded scene activate. Update handles the Android back key:
 * an open popup first, then a two-press exit or an exit panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainManager : MonoBehaviour {

    public GameObject titlePanel;
    public GameObject mapSelectPanel;

    public GameObject startBtn;
    public GameObject firstStartTouchEftObj;
    public GameObject firstStartTouchFingerObj;
    public GameObject loadingImgSet;

    public EventSystem eventSystem;
    public CharactorAni charactorAni;

    public Image mapLevelImg;
    public Image mapNameImg;
    public Sprite[] selectMapLevelSprSet;
    public Sprite[] selectMapNameSprSet;

    public Image[] mapPageImgSet;
    public Sprite mapPageOnSpr;
    public Sprite mapPageOffSpr;

    private Coroutine selectMapChecker;
    
    //JUNGLE = 0, ISLAND, SOUTHPOLE
    public int curSelectMap = 0;
    public float DelayTime = 0;

    /// <summary>
    /// Handle from the background load started in Start; held back by allowSceneActivation until
    /// _GoList sets it true.
    /// </summary>
    private AsyncOperation listSceneAsyncFunc;
    /// <summary>
    /// True during the FinishAni window, when a second back press quits.
    /// </summary>
    private bool exitReady = false;
    public GameObject finishObj;
    
    public GameObject exitPanel;

    IEnumerator Start()
    {
        yield return null;
        DataBase.GetInstance.pupUpDelegate = null;
        // Drag threshold of half a centimetre in pixels: dpi / 2.54 is pixels per cm, so at 320
        // dpi this is 0.5 * 320 / 2.54 ≈ 62.99, truncated to 62.
        eventSystem.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);

        // When this flag is set, jumps straight to map selection and clears it so the next normal
        // launch shows the title.
        if (PlayerPrefs.GetInt("ReturnMain") == 1)
        {
            StartBtnClickEvent();
            PlayerPrefs.SetInt("ReturnMain", 0);
        }

        StartCoroutine(FirstStartCheck());
        yield return null;

        // Preloads the list scene now so _GoList can switch to it at once; activation stays off
        // until then.
        listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
        listSceneAsyncFunc.allowSceneActivation = false;

        DataBase.GetInstance.curUiObj = this.gameObject;
        SoundManager.GetInstance.playBGM(SoundManager.GetInstance.bgm_Main);
    }

   private void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Back key priority: an open popup's close delegate runs first and is cleared so
                // the next press falls through to the exit handling.
                if(DataBase.GetInstance.pupUpDelegate != null)
                {
                    DataBase.GetInstance.pupUpDelegate();
                    DataBase.GetInstance.pupUpDelegate = null;
                }
                else if(PlayerPrefs.HasKey("AdOff"))
                {
                    if(!exitReady)
                    {
                        exitReady = true;
                        StartCoroutine(FinishAni());
                    }
                    else
                    {
                        Application.Quit();
                    }
                }
                else
                {
                    // Otherwise the exit panel takes over the decision.
                    exitPanel.SetActive(true);
                }
                
            }
        }
    }
    
    IEnumerator FirstStartCheck()
    {
        // No FirstStart key means first launch. The editor seeds the starting coins right away; a
        // device with network shows the loading badge and tries a cloud load; offline it seeds
        // coins, waits 2.5 s, then shows the touch hint.
        if (!PlayerPrefs.HasKey("FirstStart"))
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                PlayerPrefs.SetInt("FirstStart", 1);
                PlayerPrefs.SetInt("Coin", DataBase.startCoin);
                PlayerPrefs.Save();
                DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
                GPGSMng.GetInstance.AdmobOn();
            }
            else
            {

                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    loadingImgSet.SetActive(true);
                    startBtn.SetActive(false);

                    StartCoroutine(FirstGameDataLoad());
                }
                else
                {
                    PlayerPrefs.SetInt("FirstStart", 1);
                    PlayerPrefs.SetInt("Coin", DataBase.startCoin);
                    PlayerPrefs.Save();
                    DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));

                    yield return new WaitForSeconds(2.5f);
                    GPGSMng.GetInstance.AdmobOn();


                    firstStartTouchEftObj.SetActive(true);
                    firstStartTouchFingerObj.SetActive(true);
                }
            }

            yield break;
        }
        else
        {
            // Returning player: waits two frames before loading the saved coins into the coin
            // view.
            yield return null;
            yield return null;

            DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
            GPGSMng.GetInstance.AdmobOn();

            yield break;
        }
    }

    IEnumerator FirstGameDataLoad()
    {
        // While LoadFromCloud returns false, retries every 0.1 s by starting a fresh copy of this
        // coroutine; DelayTime sums the waits, so after about 50 tries (5 s) it gives up, seeds
        // the starting coins and shows the start button.
        if(!GPGSMng.GetInstance.LoadFromCloud())
        {
            yield return new WaitForSeconds(0.1f);
            DelayTime += 0.1f;
            if (DelayTime < 5)
            {
                StartCoroutine(FirstGameDataLoad());
            }
            else
            {
                loadingImgSet.GetComponent<LoadingObj>().CloseLoadingImg();
                GPGSMng.GetInstance.AdmobOn();

                startBtn.SetActive(true);
                PlayerPrefs.SetInt("FirstStart", 1);

                firstStartTouchEftObj.SetActive(true);
                firstStartTouchFingerObj.SetActive(true);

                PlayerPrefs.SetInt("Coin", DataBase.startCoin);
                DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
            }
        }
        else
        {
            // A true return means the load is under way; its outcome arrives later through
            // GameDataLoadEnd.
            GPGSMng.GetInstance.loadSuccess = GameDataLoadEnd;
        }
    }

    /// <summary>
    /// Completion callback for the cloud load: hides the loading badge, marks first start done, and
    /// keeps the stored coin count on success or falls back to DataBase.startCoin on failure.
    /// </summary>
    void GameDataLoadEnd(bool success)
    {
        loadingImgSet.GetComponent<LoadingObj>().CloseLoadingImg();

        startBtn.SetActive(true);
        PlayerPrefs.SetInt("FirstStart", 1);

        firstStartTouchEftObj.SetActive(true);
        firstStartTouchFingerObj.SetActive(true);

        GPGSMng.GetInstance.AdmobOn();

        if(success)
        {
            DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
        }
        else
        {
            PlayerPrefs.SetInt("Coin", DataBase.startCoin);
            DataBase.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
        }
    }

    public void MapSelectPanelOff()
    {
        startBtn.SetActive(true);
        titlePanel.SetActive(true);
        mapSelectPanel.SetActive(false);
        charactorAni.StartMapCloseAni();
    }

    /// <summary>
    /// Hides the title and the first-start hint and opens map selection; Start also calls it when
    /// ReturnMain is set.
    /// </summary>
    public void StartBtnClickEvent()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);

        startBtn.SetActive(false);
        titlePanel.SetActive(false);
        firstStartTouchEftObj.SetActive(false);
        firstStartTouchFingerObj.SetActive(false);

        mapSelectPanel.SetActive(true);
        charactorAni.StartMapOpenAni();
    }
    
    /// <summary>
    /// Called by HorizontalScrollSnap with the page index nearest the scroll position. changeNum
    /// must be a valid index into the sprite arrays; 0, 1 and 2 map to JUNGLE, ISLAND and
    /// SOUTHPOLE. curSelectMap is updated on every call, while sprites, page dots and
    /// DataBase.curMap change only when the level sprite differs, so repeated per-frame calls do
    /// nothing further.
    /// </summary>
    public void changeMapImg(int changeNum)
    {
        curSelectMap = changeNum;

        if(mapLevelImg.sprite != selectMapLevelSprSet[changeNum])
        {
            // Exactly one page indicator gets the on sprite.
            for(int i = 0; i < mapPageImgSet.Length; i++)
            {
                if(i == changeNum)
                {
                    mapPageImgSet[i].sprite = mapPageOnSpr;
                }
                else
                {
                    mapPageImgSet[i].sprite = mapPageOffSpr;
                }
            }

            mapLevelImg.sprite = selectMapLevelSprSet[changeNum];
            mapNameImg.sprite = selectMapNameSprSet[changeNum];

            if (changeNum == 1)
            {
                DataBase.GetInstance.curMap = DataBase.MAPLIST.ISLAND;
            }
            else if (changeNum == 0)
            {
                DataBase.GetInstance.curMap = DataBase.MAPLIST.JUNGLE;
            }
            else if (changeNum == 2)
            {
                DataBase.GetInstance.curMap = DataBase.MAPLIST.SOUTHPOLE;
            }
        }
    }

    public void GoTutorial()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        SceneManager.LoadScene("Tutorial");
    }

    public void ShowAchievement()
    {
        GPGSMng.GetInstance.ShowAchievementPanel();
    }

    public void GoList(int num)
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        StartCoroutine(_GoList(num));
    }

    public void GoInAppShop()
    {
        DataBase.GetInstance.coinView.InAppShopOn();
    }

    IEnumerator _GoList(int num)
    {
        // num of -1 means use the page last picked in the scroller (curSelectMap).
        if (num == -1)
        {
            num = curSelectMap;
        }

        // Stored one-based: HorizontalScrollSnap reads curList as its StartingScreen and treats 0
        // as unset, so map 0 is saved as 1.
        PlayerPrefs.SetInt("curList", num + 1);

        if (num == 1)
        {
            DataBase.GetInstance.curMap = DataBase.MAPLIST.ISLAND;
        }
        else if (num == 0)
        {
            DataBase.GetInstance.curMap = DataBase.MAPLIST.JUNGLE;
        }
        else if (num == 2)
        {
            DataBase.GetInstance.curMap = DataBase.MAPLIST.SOUTHPOLE;
        }

        mapSelectPanel.GetComponent<Animator>().Play("MapSelectPanelUp");
        charactorAni.StartMapCloseAni();
        // Gives the panel-up animation and the character close animation 0.8 s to play before the
        // scene changes.
        yield return new WaitForSeconds(0.8f);

        // Key is the map enum's integer value plus "_Start"; if it is absent, this map's intro has
        // not been seen, so it is marked and the intro scene loads instead of the preloaded list.
        int myNum = (int)DataBase.GetInstance.curMap;
        string tmpStr = myNum.ToString() + "_Start";
        
        if (!PlayerPrefs.HasKey(tmpStr))
        {
            PlayerPrefs.SetInt(tmpStr, 1);

            if (num == 1)
            {
                SceneManager.LoadScene("IslandIntro");
            }
            else if (num == 0)
            {
                SceneManager.LoadScene("JungleIntro");
            }
            else if (num == 2)
            {
                SceneManager.LoadScene("SouthpoleIntro");
            }
        }
        else
        {
            // Lets the scene preloaded in Start finish and activate.
            listSceneAsyncFunc.allowSceneActivation = true;
        }
    }

    IEnumerator FinishAni()
    {
        // Kills any running tween on the banner so the new slide starts from where it is.
        finishObj.GetComponent<RectTransform>().DOKill();
        finishObj.GetComponent<RectTransform>().DOAnchorPosY(-50, 0.5f);
        // Banner stays down 2.5 s; exitReady clears only after that, which closes the double-press
        // window.
        yield return new WaitForSeconds(2.5f);
        finishObj.GetComponent<RectTransform>().DOAnchorPosY(50, 0.5f);
        exitReady = false;
    }
}
