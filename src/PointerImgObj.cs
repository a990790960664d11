/*
 * Moves a UI element from myStartPos by the offset myMovePos, repeating loopNum times after
 * delayTime, and restarts this each time its object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PointerImgObj : MonoBehaviour {

    RectTransform myPosition;

    public float animTime = 1f;
    public float delayTime;
    public int loopNum;
    public Vector2 myStartPos = Vector2.zero;
    public Vector2 myMovePos;

    void OnEnable() {

        myPosition.DOKill();

        myPosition = gameObject.GetComponent<RectTransform>();
        myPosition.anchoredPosition = myStartPos;
        // SetRelative makes myMovePos an offset from the start position.
        myPosition.DOLocalMove(myMovePos, animTime).SetLoops(loopNum).SetDelay(delayTime).SetRelative();

    }

    void Update () {
		
	}
}
