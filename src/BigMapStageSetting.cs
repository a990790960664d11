/*
 * Sets up the zone grid for one map, using the map's entry in DataBase and progress flags kept in
 * PlayerPrefs. BigMapSettingStart resets the lines and buttons, then cuts the map's rectangle out
 * of the shared atlas into a background sprite. It then marks each zone by the flags: the map key
 * itself for a cleared map, key_n for a cleared zone, Save_key_n for a saved one and key_Unlock
 * for unlocking. OnClick depends on key and mapData set there, and passes them with the zone
 * number to DataBase before loading the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigMapStageSetting : MonoBehaviour
{
    private string key;
    private DataBase.MapData mapData;
    public GameObject[] bigMapBtnSet;
    public Image bigMapBgImg;
    public Text mapName;
    public GameObject questionMarkObj;
    public GameObject saveMarkObj;
    public ListManager listManager;
    public RectTransform[] heightLineSet;
    public RectTransform[] widthLineSet;
    public GameObject unlockBtn;
    private GameObject unlockObj;

    public void BigMapSettingStart(string _key)
    {
        if (Singleton<DataBase>.GetInstance == null)
        {
            return;
        }

        LineSizeSet();
        MapObjReset();

        mapData = Singleton<DataBase>.GetInstance.mapData[_key];
        key = _key;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            mapName.text = mapData.name_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            mapName.text = mapData.name_ja;
        }
        else
        {
            mapName.text = mapData.name;
        }

        int atlasHeight = Mathf.FloorToInt(Singleton<DataBase>.GetInstance.bigMapAtlas.height);
        // The atlas rect is measured from the top edge, but a sprite rect starts at the
        // bottom-left, so y is flipped: with atlas height 1024, yPos 100 and height 200, the rect
        // starts at y 724.
        Rect rt = new Rect(new Vector2(mapData.xPos, atlasHeight - mapData.yPos - mapData.height), new Vector2(mapData.width, mapData.height));

        bigMapBgImg.sprite = Sprite.Create(Singleton<DataBase>.GetInstance.bigMapAtlas, rt, new Vector2(0.5f, 0.5f), 1f);

        // Zone count, assuming square zones of side size: a 640 by 480 map with size 160 gives
        // 307200 / 25600 = 12 zones; integer division drops any partial zone.
        int bigMapSize = (mapData.height * mapData.width) / (mapData.size * mapData.size);

        // The same component is reused for each map, so an unlock button left from the previous
        // map is removed first.
        if (unlockObj != null)
        {
            Destroy(unlockObj);
            unlockObj = null;
        }

        if (PlayerPrefs.HasKey(key))
        {
            ClearBigMapSetting(bigMapSize);
        }
        else
        {
            NonClearBigMapSetting(bigMapSize);
        }

        // Without a key_Unlock flag, an unlock button covers the grid and is told which map key it
        // unlocks.
        if (!PlayerPrefs.HasKey(key + "_Unlock"))
        {
            unlockObj = Instantiate(unlockBtn);
            unlockObj.transform.SetParent(gameObject.transform);
            unlockObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 5f);
            unlockObj.transform.localScale = new Vector3(1f, 1f, 1f);

            unlockObj.GetComponent<UnLockBtn>().key = key;
        }
    }

    /// <summary>
    /// For a map already cleared, every tile is transparent so the full picture shows; zone numbers
    /// listed in completeDivision are 1-based and stay disabled, and the rest stay clickable.
    /// </summary>
    private void ClearBigMapSetting(int bigMapSize)  //이미 클리어 된 맵
    {
        for (int i = 1; i <= bigMapSize; i++)
        {
            for (int j = 0; j < mapData.completeDivision.Count; j++)
            {
                int index = mapData.completeDivision[j];

                if (i == index)
                {
                    bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                    bigMapBtnSet[i - 1].GetComponent<Button>().interactable = false;
                    // Jumps past the default settings so a listed zone keeps interactable set to
                    // false.
                    goto ClearFor;
                }
            }

            bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            bigMapBtnSet[i - 1].GetComponent<Button>().interactable = true;

        ClearFor:
            continue;
        }
    }

    /// <summary>
    /// Preset zones from completeDivision are drawn solid black, disabled and counted as done.
    /// Other zones are transparent and counted if their key_n flag exists; otherwise they get a
    /// question mark, plus a save mark if a Save_ flag exists.
    /// </summary>
    private void NonClearBigMapSetting(int bigMapSize)  //클리어하지 않은 맵
    {
        int clearZoneCount = 0;
        for (int i = 1; i <= bigMapSize; i++)
        {
            for (int j = 0; j < mapData.completeDivision.Count; j++)
            {
                int index = mapData.completeDivision[j];

                if (i == index)
                {
                    bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
                    bigMapBtnSet[i - 1].GetComponent<Button>().interactable = false;

                    clearZoneCount += 1;
                    goto NonClearFor;
                }
            }
            string buttonKey = key + "_" + i.ToString();
            if (PlayerPrefs.HasKey(buttonKey))
            {
                bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                clearZoneCount += 1;
            }
            else
            {
                GameObject tempObj = Instantiate(questionMarkObj);
                tempObj.transform.SetParent(bigMapBtnSet[i - 1].transform);
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.localScale = new Vector3(1f, 1f, 1f);

                if (PlayerPrefs.HasKey("Save_" + buttonKey))
                {
                    GameObject tempSaveObj = Instantiate(saveMarkObj);
                    tempSaveObj.transform.SetParent(bigMapBtnSet[i - 1].transform);
                    tempSaveObj.transform.localPosition = Vector3.zero;
                    tempSaveObj.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }

        NonClearFor:
            continue;
        }

        // When every zone counts as done, the map key is stored so the next call takes the cleared
        // path. The black preset tiles and all grid lines then fade out over 3 seconds; the line
        // tweens are started again for each listed zone.
        if(clearZoneCount == bigMapSize)
        {
            PlayerPrefs.SetInt(key, 1);

            for (int i = 0; i < mapData.completeDivision.Count; i++)
            {
                int index = mapData.completeDivision[i];
                bigMapBtnSet[index - 1].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 3f);
                for (int j = 0; j < heightLineSet.Length; j++)
                {
                    heightLineSet[j].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 3f);
                }
                for (int j = 0; j < widthLineSet.Length; j++)
                {
                    widthLineSet[j].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 3f);
                }
            }
        }
    }

    /// <summary>
    /// Line thickness is scaled by screen height, for example 640 / 1280 = 0.5. The color is set
    /// back to grey because an earlier fade may have left the lines transparent.
    /// </summary>
    private void LineSizeSet()
    {
        float newWidth = 640f / Screen.height;

        for (int i = 0; i < heightLineSet.Length; i++)
        {
            heightLineSet[i].GetComponent<Image>().color = new Color32(125, 125, 125, 255);
            heightLineSet[i].sizeDelta = new Vector2(newWidth, heightLineSet[i].sizeDelta.y);
        }

        for (int i = 0; i < widthLineSet.Length; i++)
        {
            widthLineSet[i].GetComponent<Image>().color = new Color32(125, 125, 125, 255);
            widthLineSet[i].sizeDelta = new Vector2(widthLineSet[i].sizeDelta.x, newWidth);
        }
    }

    private void MapObjReset()
    {
        for (int i = 0; i < bigMapBtnSet.Length; i++)
        {
            bigMapBtnSet[i].GetComponent<Button>().interactable = true;
            bigMapBtnSet[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            if (bigMapBtnSet[i].transform.childCount != 0)
            {
                // GetComponentsInChildren also returns the button's own Transform at index 0, so
                // the loop starts at 1 to destroy only the marks added under it.
                Transform[] tempChildObj = bigMapBtnSet[i].GetComponentsInChildren<Transform>();
                for (int j = 1; j < tempChildObj.Length; j++)
                {
                    Destroy(tempChildObj[j].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// num is the zone number the clicked button passes in; it is stored with the current map
    /// before the game scene loads.
    /// </summary>
    public void OnClick(int num)
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);

        Singleton<DataBase>.GetInstance.curStage = key;
        Singleton<DataBase>.GetInstance.curStageData = mapData;
        Singleton<DataBase>.GetInstance.bigMapZoneNum = num;
        listManager.GoGameScene();
    }
}
