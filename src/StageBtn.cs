/*
 * Sets up a stage-select button from the DataBase map entry for a key and from PlayerPrefs flags,
 * in one of three views. Without a "{key}_Unlock" flag the button is locked and gets an UnLockBtn
 * child wired back to it. With the flag and the bare key present, it shows the localized name and
 * an image cut from the normal map atlas. Otherwise it shows a plain button, with a save marker
 * when a save entry exists. OnClick and UnlockStage both record the stage in DataBase and ask
 * ListManager to load the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageBtn : MonoBehaviour
{
    public ListManager listManager;
    public GameObject nameBoard;
    public Text imageName;
    public Image btnImg;
    public Image saveImg;
    public Image clrImg;
    public DataBase.MapData mapData;
    public GameObject unlockBtn;
    /// <summary>
    /// Owned by this button. Every branch of BtnSetting destroys the previous instance, so repeated
    /// calls do not stack overlays.
    /// </summary>
    private GameObject unlockObj;
    private string mapKey;

    public void BtnSetting(string key)
    {
        mapData = Singleton<DataBase>.GetInstance.mapData[key];
        mapKey = key;
        if (!PlayerPrefs.HasKey($"{key}_Unlock"))
        {
            nameBoard.SetActive(false);
            saveImg.enabled = false;
            btnImg.enabled = true;
            btnImg.color = new Color(1, 1, 1, 1);
            clrImg.enabled = false;

            if (unlockObj != null)
            {
                Destroy(unlockObj);
                unlockObj = null;
            }
            // SetParent keeps the world transform by default, so the position and scale are reset
            // afterwards to centre the overlay at scale 1.
            unlockObj = Instantiate(unlockBtn);
            unlockObj.transform.SetParent(this.gameObject.transform);
            unlockObj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            unlockObj.transform.localScale = new Vector3(1, 1, 1);
            // These let UnLockBtn write the unlock flag and then call UnlockStage on this button.
            unlockObj.GetComponent<UnLockBtn>().key = mapKey;
            unlockObj.GetComponent<UnLockBtn>().stageBtn = this;
        }
        else
        {
            if (PlayerPrefs.HasKey(key))
            {
                if (unlockObj != null)
                {
                    Destroy(unlockObj);
                    unlockObj = null;
                }
                nameBoard.SetActive(true);
                if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    imageName.text = mapData.name_kr;
                }
                else if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    imageName.text = mapData.name_ja;
                }
                else
                {
                    imageName.text = mapData.name;
                }
                saveImg.enabled = false;
                btnImg.enabled = true;
                // The colour is fully transparent, so the base graphic no longer shows while the
                // component stays enabled and the atlas image is visible.
                btnImg.color = new Color(0, 0, 0, 0);
                clrImg.enabled = true;
                float height = Mathf.FloorToInt(Singleton<DataBase>.GetInstance.normalMapAtlas.height);
                // yPos is flipped because Sprite.Create counts from the bottom edge. For example,
                // atlas height 1024, yPos 100 and height 200 give rect y = 1024 - 100 - 200 = 724.
                Rect rect = new Rect(new Vector2(mapData.xPos, height - mapData.yPos - mapData.height), new Vector2(mapData.width, mapData.height));
                // Uses a centre pivot and 1 pixel per unit. A new Sprite is created on each call.
                clrImg.sprite = Sprite.Create(Singleton<DataBase>.GetInstance.normalMapAtlas, rect, new Vector2(0.5f, 0.5f), 1f);
            }
            else
            {
                if (unlockObj != null)
                {
                    Destroy(unlockObj);
                    unlockObj = null;
                }
                imageName.text = string.Empty;
                nameBoard.SetActive(false);
                var saveKey = $"Save_{key}";
                if (PlayerPrefs.HasKey(saveKey))
                {
                    saveImg.enabled = true;
                }
                else
                {
                    saveImg.enabled = false;
                }
                btnImg.enabled = true;
                btnImg.color = new Color(1, 1, 1, 1);
                clrImg.enabled = false;

            }
        }
    }

    public void OnClick()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        // With bigMapZoneNum at 0, ScrollViewOption opens on its first page.
        Singleton<DataBase>.GetInstance.curStage = mapKey;
        Singleton<DataBase>.GetInstance.curStageData = mapData;
        Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;
        listManager.GoGameScene();
    }

    public void UnlockStage()
    {
        // Same as OnClick without the click sound, which UnLockBtn has already played.
        Singleton<DataBase>.GetInstance.curStage = mapKey;
        Singleton<DataBase>.GetInstance.curStageData = mapData;
        Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;
        listManager.GoGameScene();
    }

}
