/*
 * Plays a reveal on a filled Image each time its object is enabled: after fillDelayTime the fill
 * grows from 0 at fillSpeed per second, a sound plays for line-shaped fills, and with remove set
 * the image fades out once full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FillImgObj : MonoBehaviour {

    public float fillDelayTime;
    public float fillSpeed = 1f;

    public float removeDelayTime;
    public bool remove = false;

    Image myImage;

    void OnEnable() {
        myImage = gameObject.GetComponent<Image>();
        // Kills a fade left from an earlier run and restores full alpha, so each enable replays
        // from an opaque, empty image.
        myImage.DOKill();
        myImage.color = new Color(1, 1, 1, 1);

        if (myImage.type == Image.Type.Filled) {
            myImage.fillAmount = 0f;

            StartCoroutine(FillDelay());
        }

    }

    IEnumerator FillDelay() {
        yield return new WaitForSeconds(fillDelayTime);
        if (myImage.sprite.name != "howto(spacing)") {
            if (myImage.fillMethod == Image.FillMethod.Vertical || myImage.fillMethod == Image.FillMethod.Horizontal) {
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_HowTo_YelloLine);
            }
        }

        StartCoroutine(FillStart());
    }

    IEnumerator FillStart() {
        yield return null;

        //채우기 
        if (myImage.fillAmount < 1f) {
            // Image clamps fillAmount to 1, so with fillSpeed 1 it reaches exactly 1 after about a
            // second and the check below matches.
            myImage.fillAmount += Time.deltaTime * fillSpeed;
            StartCoroutine(FillStart());
        }


        //지우기
        if (myImage.fillAmount == 1f) {

            if (remove) {
                yield return new WaitForSeconds(removeDelayTime);
                myImage.DOColor(new Color(1, 1, 1, 0), 0.5f);
            }

        }





    }

}
