/*
 * Flies a spawned coin image to the coin counter and then removes it. Start eases the anchored Y
 * to -100 in 0.5 s, then moves to targetPos's world position for 0.5 s. The scale-to-1 tween runs
 * for Duration() - 0.5 = 0.5 s, since the sequence is 1 s long at that point. On completion
 * DestroyObj plays a sound, refreshes the counter from the saved "Coin" value, starts its plus
 * animation and destroys the coin.
 */
using UnityEngine;
using DG.Tweening;
public class CoinAnimation : MonoBehaviour
{
    public RectTransform targetPos;
    // Start is called before the first frame update
    void Start()
    {
        // Always replaced from the DataBase singleton, so any value set in the inspector is
        // ignored.
        targetPos = Singleton<DataBase>.GetInstance.coinView.coinPos;
     
        RectTransform myPos = gameObject.GetComponent<RectTransform>();
  
        Sequence coinSequence = DOTween.Sequence();
        coinSequence.Append(myPos.DOAnchorPosY(-100, 0.5f).SetEase(Ease.InQuad));
        coinSequence.Append(myPos.DOMoveY(targetPos.position.y, 0.5f).SetEase(Ease.OutBack));
        coinSequence.Insert(0.5f, myPos.DOMoveX(targetPos.position.x, 0.5f).SetEase(Ease.OutSine));
        coinSequence.Insert(0.5f, myPos.DOScale(new Vector3(1, 1, 1), coinSequence.Duration() -0.5f));
        coinSequence.OnComplete(delegate {
            DestroyObj();
        });
    }
    void DestroyObj()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_GetCoin1);
        Singleton<DataBase>.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));
        Singleton<DataBase>.GetInstance.coinView.PlusCoinAni(DataBase.adViewCoin);
   
        Destroy(gameObject);
    }
}
