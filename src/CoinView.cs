/*
 * Shows the player's coin count as up to four digit images and plays coin-related effects. At
 * startup it hides the digits, waits for the shared DataBase instance and registers itself as
 * DataBase.coinView, which is how other scripts reach it. NumChage redraws the digits from a coin
 * value, PlusCoinAni floats a "+amount" popup, and InAppShopOn opens the shop panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinView : MonoBehaviour
{
    public Image num1Img;
    public Image num10Img;
    public Image num100Img;
    public Image num1000Img;

    public RectTransform num1Rect;
    public RectTransform num10Rect;
    public RectTransform num100Rect;
    public RectTransform num1000Rect;

    /// <summary>
    /// Digit sprites indexed by digit value, so num[0] draws "0" and num[9] draws "9"; all ten must
    /// be present.
    /// </summary>
    public Sprite[] num;
    public GameObject inAppShop;
    public Button inAppShopOnBtn;
    public RectTransform coinPos;

    public GameObject plus5Obj;
    public GameObject plus40Obj;
    public GameObject plus120Obj;
    public GameObject plus350Obj;
    /// <summary>
    /// The popup currently on screen; while it is non-null, PlusCoinAni ignores further calls, so
    /// at most one popup shows at a time.
    /// </summary>
    private GameObject plusAniObj;

    IEnumerator Start()
    {
        num1000Img.enabled = false;
        num100Img.enabled = false;
        num10Img.enabled = false;
        num1Img.enabled = false;

        // Each check waits at most one frame, so the view waits up to three frames for the
        // DataBase instance before registering.
        if (Singleton<DataBase>.GetInstance == false)
        {
            yield return null;
        }

        if (Singleton<DataBase>.GetInstance == false)
        {
            yield return null;
        }

        if (Singleton<DataBase>.GetInstance == false)
        {
            yield return null;
        }

        if (Singleton<DataBase>.GetInstance.coinView != null)
        {
            Singleton<DataBase>.GetInstance.coinView = null;
        }

        // A later CoinView replaces an earlier one as the registered view.
        Singleton<DataBase>.GetInstance.coinView = this;

        if(inAppShopOnBtn)
        {
            inAppShopOnBtn.onClick.AddListener(() =>
            {
                InAppShopOn();
            });
        }
    }

    public void InAppShopOn()
    {
        if(!inAppShop.activeSelf)
        {
            SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
            // Killing tweens on the shop transform and resetting its scale to 1 keeps a leftover
            // tween from shrinking the panel that was just opened.
            DOTween.Kill(inAppShop.transform);
            inAppShop.SetActive(true);
            inAppShop.transform.localScale = new Vector2(1, 1);
        }
    }

    public void PlusCoinAni(int num)
    {
        // Only the four reward amounts in DataBase have a popup prefab; any other amount,
        // including 0, leaves plusAniObj null and shows nothing.
        if(plusAniObj == null)
        {
            if(num == DataBase.adViewCoin)
            {
                plusAniObj = Instantiate(plus5Obj);
            }
            else if(num == DataBase.addCoin1)
            {
                plusAniObj = Instantiate(plus40Obj);
            }
            else if(num == DataBase.addCoin2)
            {
                plusAniObj = Instantiate(plus120Obj);
            }
            else if(num == DataBase.addCoin3)
            {
                plusAniObj = Instantiate(plus350Obj);
            }

            if(plusAniObj != null)
            {
                plusAniObj.SetActive(true);
                plusAniObj.transform.SetParent(gameObject.transform);
                plusAniObj.transform.localPosition = new Vector3(0, 0);
                plusAniObj.transform.localScale = new Vector3(1f, 1f, 1f);

                for(int i = 0; i < plusAniObj.transform.childCount; i ++)
                {
                    // Each child must carry an Image; each fades out over 2.1 s, slightly before
                    // the 2.5 s rise ends.
                    plusAniObj.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(0, 2.1f).SetEase(Ease.InQuad);
                }

                // Moves 20 units relative to the current position; on completion the popup is
                // destroyed and the field cleared so the next call can show one.
                plusAniObj.GetComponent<RectTransform>().DOLocalMoveY(-20f, 2.5f, false).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(plusAniObj);
                    plusAniObj = null;
                });
            }
        }
    }

    public void NumChage(int coin)
    {
        // Four digits hold at most 9999, so larger counts are capped.
        if(coin > 9999)
        {
            coin = 9999;
        }

        num1000Img.enabled = true;
        num100Img.enabled = true;
        num10Img.enabled = true;
        num1Img.enabled = true;

        // Leading zeros are hidden; for example, 42 hides the thousands and hundreds images and
        // shows 4 and 2.
        if (coin < 1000)
        {
            num1000Img.enabled = false;
        }
        if (coin < 100)
        {
            num100Img.enabled = false;
        }
        if (coin < 10)
        {
            num10Img.enabled = false;
        }

        // Each place comes from division and modulo, e.g. 1234 gives 1, 2, 3, 4; a digit hops only
        // when its sprite changes, lasting 0.3 s for thousands up to 0.6 s for ones.
        if (num1000Img.sprite != num[coin / 1000])
        {
            num1000Img.sprite = num[coin / 1000];
            // Jumping to its own anchored position makes the digit bounce 10 units once and land
            // where it was.
            num1000Rect.DOJumpAnchorPos(num1000Rect.anchoredPosition, 10, 1, 0.3f, false);
        }
        if (num100Img.sprite != num[((coin / 100) % 10)])
        {
            num100Img.sprite = num[((coin / 100) % 10)];
            num100Rect.DOJumpAnchorPos(num100Rect.anchoredPosition, 10, 1, 0.4f, false);
        }
        if (num10Img.sprite != num[((coin / 10) % 10)])
        {
            num10Img.sprite = num[((coin / 10) % 10)];
            num10Rect.DOJumpAnchorPos(num10Rect.anchoredPosition, 10, 1, 0.5f, false);
        }
        if (num1Img.sprite != num[(coin % 10)])
        {
            num1Img.sprite = num[(coin % 10)];
            num1Rect.DOJumpAnchorPos(num1Rect.anchoredPosition, 10, 1, 0.6f, false);
        }
    }
}
