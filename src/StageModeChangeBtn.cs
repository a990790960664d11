/*
 * Until the BigMapBtnClick preference exists, the element keeps sliding its anchored x to maxPos
 * and back to minPos; otherwise it rests at anchored x -57.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class StageModeChangeBtn : MonoBehaviour
{
    RectTransform obj;

    public float maxPos;
    public float minPos;
    void OnEnable()
    {
        obj = gameObject.GetComponent<RectTransform>();
        if (!PlayerPrefs.HasKey("BigMapBtnClick"))
        {
            StartCoroutine(AniStart());
        }
        else
        {
            obj.anchoredPosition = new Vector2(-57, 0);
        }
    }
    IEnumerator AniStart()
    {
        obj.DOAnchorPosX(maxPos, 0.2f, true);
        yield return new WaitForSeconds(0.2f);
        obj.DOAnchorPosX(minPos, 0.5f, true);
        yield return new WaitForSeconds(0.5f);
        // Starts a fresh copy after each 0.7 s cycle, so the loop repeats until the object is
        // deactivated.
        StartCoroutine(AniStart());
    }
}
