/*
 * Plays the celebration after a coin purchase. A character fades in and flips through three poses,
 * then the coin graphic grows at the centre and flies into the coin counter. When it lands, or
 * when EventExit skips the flight, the counter is redrawn from the saved "Coin" value, the
 * "+amount" popup is shown, the shop closes, and this object shrinks and destroys itself. It
 * relies on CoinView having registered itself in DataBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InAppEventAni : MonoBehaviour
{
    public Image humanAniImg;
    public Sprite[] humanAniSprSet = new Sprite[3];

    public GameObject aniObj;

    public GameObject Get40CoinObj;
    public GameObject Get120CoinObj;
    public GameObject Get350CoinObj;

    public RectTransform targetPos;
    int plusCoin;

    void Start()
    {
        StartInAppEvent();
    }

    public void StartInAppEvent()
    {
        StartCoroutine(InAppEventStart());
    }

    IEnumerator InAppEventStart()
    {
        humanAniImg.DOFade(1, 0.5f);

        // The reward amount depends on which prefab aniObj refers to; if none matches, plusCoin
        // stays 0 and CoinView shows no popup.
        if(aniObj == Get40CoinObj)
        {
            plusCoin = DataBase.addCoin1;
        }
        else if(aniObj == Get120CoinObj)
        {
            plusCoin = DataBase.addCoin2;
        }
        else if(aniObj == Get350CoinObj)
        {
            plusCoin = DataBase.addCoin3;
        }

        // Pose timing: a 0.5 s fade-in, then sprites 0, 1, 0, 1 and finally 2, each after 0.3 s.
        yield return new WaitForSeconds(0.5f);

        humanAniImg.sprite = humanAniSprSet[0];

        yield return new WaitForSeconds(0.3f);

        humanAniImg.sprite = humanAniSprSet[1];

        yield return new WaitForSeconds(0.3f);

        humanAniImg.sprite = humanAniSprSet[0];

        yield return new WaitForSeconds(0.3f);

        humanAniImg.sprite = humanAniSprSet[1];

        yield return new WaitForSeconds(0.3f);

        humanAniImg.sprite = humanAniSprSet[2];

        targetPos = Singleton<DataBase>.GetInstance.coinView.coinPos;

        RectTransform myPos = aniObj.GetComponent<RectTransform>();

        Sequence mySequence = DOTween.Sequence();
        // Timeline: from 0 to 1 s it moves to the anchor origin while scaling to 2; from 1 to 1.5
        // s it holds in place; from 1.5 to 2.5 s it flies to the counter while shrinking to zero.
        mySequence.Append(myPos.DOAnchorPos(Vector2.zero, 1).SetEase(Ease.OutQuad)).Insert(0,myPos.DOScale(2f, 1).SetEase(Ease.OutQuad));
               
        mySequence.Append(myPos.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.Linear))
            .Append(myPos.DOMoveY(targetPos.position.y, 1f).SetEase(Ease.OutBack));
        mySequence.Insert(1.5f, myPos.DOMoveX(targetPos.position.x, 1f).SetEase(Ease.OutSine));
        mySequence.Insert(1.5f, myPos.DOScale(Vector2.zero, 1));

        mySequence.OnComplete(() =>
        {
            SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_GetCoin1);

            Singleton<DataBase>.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
            Singleton<DataBase>.GetInstance.coinView.PlusCoinAni(plusCoin);
            Singleton<DataBase>.GetInstance.coinView.inAppShop.SetActive(false);

            GetComponent<RectTransform>().DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
              {
                  Destroy(gameObject);
              });
        });
    }

    public void EventExit()
    {
        // Stops the pose coroutine and completes the reward at once, without the flight.
        StopAllCoroutines();

        Singleton<DataBase>.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
        Singleton<DataBase>.GetInstance.coinView.PlusCoinAni(plusCoin);
        Singleton<DataBase>.GetInstance.coinView.inAppShop.SetActive(false);

        GetComponent<RectTransform>().DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
