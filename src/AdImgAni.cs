/*
 * Drops a UI element while it sways, then keeps it wobbling forever. Start builds one 8-second
 * sequence: the anchored Y eases to -220 while four relative 2-second rotations start at 0, 2, 4
 * and 6 s. When that sequence completes, IdleAni loops a +20 degree turn and a -2 local Y drift
 * forward and back. It also shakes iconPos's scale without end.
 */
using UnityEngine;
using DG.Tweening;
public class AdImgAni : MonoBehaviour
{
    private RectTransform myPos;
    public RectTransform iconPos;
    // Start is called before the first frame update
    void Start()
    {       
        myPos = gameObject.GetComponent<RectTransform>();

        Sequence adImgSequence = DOTween.Sequence();
        adImgSequence.Append(myPos.DOAnchorPosY(-220, 8).SetEase(Ease.OutQuad));
        // The four turns add up to +10 -20 +20 -20 = -10 degrees, so the element ends tilted -10
        // from where it began; the idle +20 swing then rocks it between -10 and +10.
        adImgSequence.Insert(0, myPos.DOLocalRotate(new Vector3(0, 0, 10), 2).SetEase(Ease.InOutQuad).SetRelative(true));
        adImgSequence.Insert(2, myPos.DOLocalRotate(new Vector3(0, 0, -20), 2).SetEase(Ease.InOutQuad).SetRelative(true));
        adImgSequence.Insert(4, myPos.DOLocalRotate(new Vector3(0, 0, 20), 2).SetEase(Ease.InOutQuad).SetRelative(true));
        adImgSequence.Insert(6, myPos.DOLocalRotate(new Vector3(0, 0, -20), 2).SetEase(Ease.InOutQuad).SetRelative(true));
        adImgSequence.OnComplete(delegate
        {
            IdleAni();
        });
    }

    void IdleAni()
    {
        Sequence idleSequence = DOTween.Sequence();
        idleSequence.Append(myPos.DOLocalRotate(new Vector3(0, 0, 20), 2).SetEase(Ease.InOutQuad).SetRelative(true));
        idleSequence.Insert(0, myPos.DOLocalMoveY(-2f, 2).SetEase(Ease.InOutQuad).SetRelative(true));
        idleSequence.SetLoops(-1, LoopType.Yoyo);
        iconPos.DOShakeScale(1f,0.1f,5,90,true).SetLoops(-1).SetRelative(true);
    }
}
