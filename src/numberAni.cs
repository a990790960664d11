/*
 * Pops an image in from zero scale whenever its object is enabled, starting after delayTime and
 * lasting animTime, with an overshooting ease. With loop set, once the pop ends the object pulses
 * between scale 1 and 1.1 forever. Otherwise, with remove set, the image fades to transparent over
 * 0.5 s after removeDelayTime. Earlier tweens are killed first, so each enable starts again from
 * zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class numberAni : MonoBehaviour
{
    private Image myImage;
    public float delayTime;
    public bool remove;
    public float removeDelayTime;
    public bool loop;
    public float animTime = 1f;

    void OnEnable()
    {
        gameObject.transform.DOKill();
        gameObject.transform.localScale = Vector2.zero;
        myImage = gameObject.GetComponent<Image>();
        // Stops a fade-out left over from a previous enable, so it cannot take the alpha back to 0.
        myImage.DOKill();
        // Puts back alpha after an earlier fade-out: any alpha becomes 1.
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1f);
        // When loop is set, remove and removeDelayTime have no effect.
        if (loop)
        {
            gameObject.transform.DOScale(1f, animTime).SetEase(Ease.OutBack).SetDelay(delayTime).OnComplete(delegate
            {
                // Skips the pulse if the object was deactivated by the time the pop finished.
                if (gameObject.activeSelf)
                {
                    gameObject.transform.DOKill();
                    // Yoyo from 1 to 1.1 and back, 0.3 s each way, until killed by the next
                    // OnEnable.
                    gameObject.transform.DOScale(1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo);
                }
               
            });
        }
        else
        {
            if (!remove)
            {
                gameObject.transform.DOScale(1f, animTime).SetEase(Ease.OutBack).SetDelay(delayTime);
            }
            else
            {
                gameObject.transform.DOScale(1f, animTime).SetEase(Ease.OutBack).SetDelay(delayTime).OnComplete(delegate
                {
                    // Skips the fade if the object was deactivated by the time the pop finished.
                    if (gameObject.activeSelf)
                    {
                        gameObject.transform.DOKill();
                        myImage.DOKill();
                        myImage.DOFade(0, 0.5f).SetDelay(removeDelayTime);
                    }
                  
                });
            }
        }
    }
}
