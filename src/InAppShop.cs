/*
 * Animates the shop popup open and closed and passes its buttons on to the ad and purchase
 * handlers. Opening registers ClosePanel as DataBase.pupUpDelegate, and the close animation clears
 * it when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;

public class InAppShop : MonoBehaviour
{
    public RectTransform shopBgImg;
    public RectTransform[] myObj;

    public Vector2 shopBgSize = Vector2.zero;

    void Awake()
    {
        // The background's authored scale, used as the target when popping it open.
        shopBgSize = shopBgImg.localScale;
    }

    void OnEnable()
    {
        Singleton<DataBase>.GetInstance.pupUpDelegate = ClosePanel;

        for (int i = 0; i < myObj.Length; i ++)
        {
            // Restores any items that myObjSetActiveFalse shrank to zero.
            myObj[i].localScale = new Vector3(1, 1, 1);
        }

        // Killing running tweens first keeps an unfinished close from fighting the open animation.
        DOTween.Kill(shopBgImg);

        shopBgImg.localScale = Vector3.zero;

        shopBgImg.DOScale(shopBgSize, 0.5f).SetEase(Ease.OutBack);
    }

    public void myObjSetActiveFalse()
    {
        for (int i = 0; i < myObj.Length; i++)
        {
            myObj[i].DOScale(0, 0.5f).SetEase(Ease.InBack);
        }
    }

    public void ClosePanel()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);

        DOTween.Kill(shopBgImg);

        // The panel is deactivated only after the shrink completes.
        shopBgImg.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Singleton<DataBase>.GetInstance.pupUpDelegate = null;
            gameObject.SetActive(false);
        });
    }

    public void RewardAdOn()
    {
        // ClosePanel plays the click sound.
        ClosePanel();
        GPGSMng.GetInstance.ShowRewardBasedVideo();
    }

    public void Coin40Get()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        Purchaser.GetInstance.Coin1Buy();
    }

    public void Coin120Get()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        Purchaser.GetInstance.Coin2Buy();
    }

    public void Coin350Get()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        Purchaser.GetInstance.Coin3Buy();
    }
}
