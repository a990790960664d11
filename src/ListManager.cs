using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The List scene: fills the stage buttons and the big map of the current chapter, and leads to the
/// Game, Main and Tutorial scenes.
/// </summary>
public class ListManager : MonoBehaviour
{
    public StageBtn[] stageBtnSet;
    public BigMapStageSetting bigMapStageSetting;
    public Animator fadeInAni;

    IEnumerator Start()
    {
        // Waits one frame at most for the persistent DataBase, as UnLockBtn does.
        if (Singleton<DataBase>.GetInstance == null)
        {
            yield return null;
        }

        DataBase dataBase = Singleton<DataBase>.GetInstance;
        dataBase.curUiObj = gameObject;
        dataBase.pupUpDelegate = null;

        // Keys begin with the map number: "<map>0NN" for normal stages and "<map>9NN" for big maps.
        string mapNum = ((int)dataBase.curMap).ToString();
        List<string> normalKeys = new List<string>();
        List<string> bigMapKeys = new List<string>();
        foreach (KeyValuePair<string, DataBase.MapData> pair in dataBase.mapData)
        {
            if (!pair.Key.StartsWith(mapNum))
            {
                continue;
            }
            if (pair.Value.bigMap)
            {
                bigMapKeys.Add(pair.Key);
            }
            else
            {
                normalKeys.Add(pair.Key);
            }
        }
        normalKeys.Sort(string.CompareOrdinal);
        bigMapKeys.Sort(string.CompareOrdinal);

        // Chapter n (1-based) takes the n-th run of as many normal keys as there are stage buttons.
        int chapterIndex = dataBase.curChapter - 1;
        int firstKey = chapterIndex * stageBtnSet.Length;
        List<string> chapterKeys = new List<string>();
        for (int i = firstKey; i < firstKey + stageBtnSet.Length && i < normalKeys.Count; i++)
        {
            chapterKeys.Add(normalKeys[i]);
        }
        dataBase.curChapterNormalKeyArr = chapterKeys.ToArray();
        dataBase.curChapterBigmapKey = chapterIndex < bigMapKeys.Count ? bigMapKeys[chapterIndex] : null;

        for (int i = 0; i < stageBtnSet.Length; i++)
        {
            if (i < chapterKeys.Count)
            {
                stageBtnSet[i].gameObject.SetActive(true);
                stageBtnSet[i].BtnSetting(chapterKeys[i]);
            }
            else
            {
                stageBtnSet[i].gameObject.SetActive(false);
            }
        }

        if (dataBase.curChapterBigmapKey != null)
        {
            bigMapStageSetting.BigMapSettingStart(dataBase.curChapterBigmapKey);
        }

        SoundManager soundManager = Singleton<SoundManager>.GetInstance;
        if (dataBase.curMap == DataBase.MAPLIST.JUNGLE)
        {
            soundManager.playBGM(soundManager.bgm_List_Jungle);
        }
        else if (dataBase.curMap == DataBase.MAPLIST.ISLAND)
        {
            soundManager.playBGM(soundManager.bgm_List_Island);
        }
        else
        {
            soundManager.playBGM(soundManager.bgm_List_Southpole);
        }

        // The intros set this flag just before they hand over to this scene.
        if (dataBase.listFadeInEffectOn)
        {
            fadeInAni.Play("StartFadeInAni");
            dataBase.listFadeInEffectOn = false;
        }

        // The scene's CoinView registers itself in its own Start, so the count is shown a frame later.
        yield return null;
        dataBase.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
    }

    /// <summary>
    /// On Android the Back key closes the open popup first, as MainManager does, and otherwise
    /// goes back to Main.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (Singleton<DataBase>.GetInstance.pupUpDelegate != null)
                {
                    Singleton<DataBase>.GetInstance.pupUpDelegate();
                    Singleton<DataBase>.GetInstance.pupUpDelegate = null;
                }
                else
                {
                    GoMain();
                }
            }
        }
    }

    public void GoGameScene()
    {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// ReturnMain makes MainManager open the map choice instead of the title.
    /// </summary>
    public void GoMain()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        PlayerPrefs.SetInt("ReturnMain", 1);
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// With mainTutorialOn false the tutorial preloads List and returns here when it is left.
    /// </summary>
    public void GoTutorial()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.mainTutorialOn = false;
        SceneManager.LoadScene("Tutorial");
    }
}
