/*
 * Handles the unlock overlay for a stage or, when bigMapObj is set, a big-map zone. A tap spends 1
 * or 5 coins from PlayerPrefs "Coin", writes "{key}_Unlock", saves, refreshes the coin display and
 * makes the coin icon jump. A stage overlay then becomes non-interactable and, after 0.5 s, saves
 * to the cloud and opens the stage through StageBtn. A big-map overlay fades out instead. With too
 * few coins, the in-app shop opens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnLockBtn : MonoBehaviour
{
    public RectTransform coinObj;
    public Image numImg;
    public Sprite[] num;
    public string key;
    public int coinNum;
    public bool bigMapObj=false;
    public StageBtn stageBtn;
    // Start is called before the first frame update

    IEnumerator Start()
    {
        // Checks once and waits a single frame; it does not keep waiting.
        if(Singleton<DataBase>.GetInstance==null)
        {
            yield return null;
        }

        if(!bigMapObj)
        {
            // Shows the price digit, so num needs at least six sprites when bigMapObj is set.
            numImg.sprite = num[1];
        }
        else
        {
            numImg.sprite=num[5];
        }
    }
    public void OnClick()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        int unlockCoinCount;
        if (!bigMapObj)
        {
            unlockCoinCount = 1;
        }
        else
        {
            unlockCoinCount = 5;
        }
        // With 3 coins and a cost of 5, this gives -2, so nothing is written and the shop opens.
        int currentCoinCount = PlayerPrefs.GetInt("Coin") - unlockCoinCount;
        if (currentCoinCount >= 0)
        {
            var lockKey = $"{key}_Unlock";
            PlayerPrefs.SetInt(lockKey, 1);
            PlayerPrefs.SetInt("Coin", currentCoinCount);
            PlayerPrefs.Save();
            Singleton<DataBase>.GetInstance.coinView.NumChage(currentCoinCount);
            coinObj.DOJumpAnchorPos(coinObj.anchoredPosition, 30, 1, 0.5f);

            if(!bigMapObj)
            {
                // A second tap before the stage opens must not spend another coin.
                gameObject.GetComponent<Button>().interactable = false;
                StartCoroutine(StartGame());
            }
            else
            {
                // Fades every child Image and the overlay to transparent over 1.5 s and turns off
                // raycasts so taps reach the map beneath. Every child must carry an Image.
                for(int i=0;i<gameObject.transform.childCount;i++)
                {
                    gameObject.transform.GetChild(i).GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 1.5f);
                    gameObject.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
                gameObject.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 1.5f);
                gameObject.GetComponent<Image>().raycastTarget = false;
            }
        }
        else
        {
            Singleton<DataBase>.GetInstance.coinView.InAppShopOn();
            //구매 씬 열어주는 기능
        }
    }

    IEnumerator StartGame()
    {
        // The 0.5 s wait matches the coin jump duration before the scene changes.
        yield return new WaitForSeconds(0.5f);
        Singleton<GPGSMng>.GetInstance.SaveToCloud();
        if (stageBtn!=null)
        {
            stageBtn.UnlockStage();
        }
    }
}
