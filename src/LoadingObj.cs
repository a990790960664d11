/*
 * Animates a loading badge. After a one-second pause the whole object pops in from zero scale, a
 * head image spins without end, and a letter-by-letter jump sequence with three trailing dots
 * repeats while it runs. Each cycle of the sequence starts the next from its own completion
 * callback, and CloseLoadingImg shrinks the badge away before deactivating it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingObj : MonoBehaviour {

    public RectTransform headImg;
    public RectTransform img_L;
    public RectTransform img_O;
    public RectTransform img_A;
    public RectTransform img_D;
    public RectTransform img_I;
    public RectTransform img_N;
    public RectTransform img_G;
    public RectTransform img_comma1;
    public RectTransform img_comma2;
    public RectTransform img_comma3;

    IEnumerator Start()
    {
        // Starts at zero scale so nothing is visible during the one-second wait below.
        gameObject.GetComponent<RectTransform>().localScale = Vector2.zero;
        
        yield return new WaitForSeconds(1f);

        gameObject.GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack);

        // Adds -360 degrees every 5 seconds on the local axis with linear easing and infinite
        // loops, so the spin has no visible seam; the 0.5 s delay lets the pop-in finish first.
        headImg.DOLocalRotate(new Vector3(0, 0, -360), 5, RotateMode.LocalAxisAdd).SetDelay(0.5f).SetLoops(-1).SetEase(Ease.Linear);

        LoadingAniStart();

        yield return new WaitForSeconds(0.5f);
    }

    private void LoadingAniStart()
    {
        // Dots shrink 0.1 s apart, letters jump 20 units and land where they started 0.2 s apart
        // (L at 0, G at 1.2 s), then dots grow back from 1.4 s; the last dot ends at 1.8 + 0.5 =
        // 2.3 s and its callback starts the next cycle.
        img_comma1.DOScale(new Vector2(0, 0), 0.3f).SetEase(Ease.InBack);
        img_comma2.DOScale(new Vector2(0, 0), 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);
        img_comma3.DOScale(new Vector2(0, 0), 0.3f).SetDelay(0.2f).SetEase(Ease.InBack);

        img_L.DOJumpAnchorPos(img_L.anchoredPosition, 20, 1,0.5f);
        img_O.DOJumpAnchorPos(img_O.anchoredPosition, 20, 1, 0.5f).SetDelay(0.2f);
        img_A.DOJumpAnchorPos(img_A.anchoredPosition, 20, 1, 0.5f).SetDelay(0.4f);
        img_D.DOJumpAnchorPos(img_D.anchoredPosition, 20, 1, 0.5f).SetDelay(0.6f);
        img_I.DOJumpAnchorPos(img_I.anchoredPosition, 20, 1, 0.5f).SetDelay(0.8f);
        img_N.DOJumpAnchorPos(img_N.anchoredPosition, 20, 1, 0.5f).SetDelay(1f);
        img_G.DOJumpAnchorPos(img_G.anchoredPosition, 20, 1, 0.5f).SetDelay(1.2f);

        img_comma1.DOScale(new Vector2(1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(1.4f);
        img_comma2.DOScale(new Vector2(1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(1.6f);
        img_comma3.DOScale(new Vector2(1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(1.8f).OnComplete(() => {
            LoadingAniStart();
        });
    }

    public void CloseLoadingImg()
    {
        // Shrinks with InBack over 0.5 s and deactivates the object only after that, so the shrink
        // is seen.
        gameObject.GetComponent<RectTransform>().DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }
}
