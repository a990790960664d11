/*
 * Drives the help panel: OpenPanel activates it and grows it from zero, OnEnable resets every demo
 * element and registers ClosePanel in DataBase's pupUpDelegate, and the two tip buttons start a
 * demo. Each demo runs an intro coroutine that fades in a first image set, a pointer and a second
 * set, then hands off to a loop coroutine that replays the last step by starting a fresh copy of
 * itself. ClosePanel shrinks the panel to zero, then clears the delegate and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Help panel with two looping demos, cancel and auto-fill. Only one demo runs at a time, because
/// each start first calls ResetPanel, which stops both routines and kills the demos' tweens.
/// </summary>
public class TipPanel : MonoBehaviour {

    //자동 코루틴
    Coroutine cancelRoutine;
    /// <summary>
    /// Each holds the handle of whichever stage of its demo is running, intro or loop, and is
    /// overwritten on every handoff so StopCoroutine reaches the live one; null while that demo is
    /// stopped.
    /// </summary>
    Coroutine autoFillRoutine;

    //최상단 버튼
    public GameObject cancelBtn;
    /// <summary>
    /// The button of the running demo is hidden and the other shown, so the visible button switches
    /// demos.
    /// </summary>
    public GameObject autofillBtn;

    //취소 이미지
    public GameObject cancelFirstImgSet; //첫번째 이미지 셋
    public GameObject cancelSecondImgSet;
    public Image cancelChangeFingerImg;
    public Image cancelPointerImg;
    public Image cancelNameImg;
    public Image cancelFillImg1;
    public Image cancelFillImg2;
    public Image touchImg;
    public Sprite oneFingerSpr;
    public Sprite twoFingerSpr;
    
    //자동채우기 이미지
    public GameObject autoFillFirstImgSet;
    public GameObject autoFillSecondImgSet;
    public Image autoFillPointerImg;
    public Image autoFillImg1;
    public Image autoFillImg2;
    public Image autoFillImg3;
    public Image autoFillImg4;
    public Image autoFillCheckImg1;
    public Image autoFillCheckImg2;
    public Image autoFillFingerImg;
    public Image autoFillClickImg;
    public Text autoFillCheckText;
    public Color autoFillColor;
    /// <summary>
    /// autoFillFadeOutColor is the dimmed look of the fill images; autoFillColor is the look the
    /// demo fades them to.
    /// </summary>
    public Color autoFillFadeOutColor;




    /// <summary>
    /// Runs on every activation, including the one in OpenPanel, so a reopened panel shows no demo
    /// running and both buttons visible.
    /// </summary>
    void OnEnable() {

        ResetPanel();

        cancelBtn.SetActive(true);
        autofillBtn.SetActive(true);

        // Lets other code close this panel through the delegate; ClosePanel clears it only after
        // its close tween ends.
        Singleton<DataBase>.GetInstance.pupUpDelegate = ClosePanel;

    }

    /// <summary>
    /// Sets every demo element to its start look: first sets dimmed to 0.4 alpha, second sets,
    /// pointers, check marks and the touch and name images hidden, cancel fills opaque at scale 1
    /// and the one-finger sprite shown.
    /// </summary>
    void ResetPanel() {

        StopMyCoroutine();
        // Kills the demos' own tweens, the fades and the cancel and touch scales, so that no running
        // fade can overwrite the colors set below. The panel's open or close tween and the rest of
        // the game's tweens keep running.
        foreach (Graphic tmpGraphic in GetComponentsInChildren<Graphic>(true)) {
            tmpGraphic.DOKill();
        }
        // Scale tweens run on the RectTransforms, not on the Graphics, so the loop above does not
        // kill them.
        touchImg.rectTransform.DOKill();
        cancelFillImg1.rectTransform.DOKill();
        cancelFillImg2.rectTransform.DOKill();

        autoFillCheckImg1.color = new Color(1, 1, 1, 0);
        autoFillCheckImg2.color = new Color(1, 1, 1, 0);
        autoFillFingerImg.color = new Color(1, 1, 1, 0);
        autoFillClickImg.color = new Color(1, 1, 1, 0);
        autoFillCheckText.color = new Color(0, 0, 0, 1);

        autoFillSecondImgSet.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Only direct children are recolored; a child with an Image uses it even if it also has a
        // Text, and a child with neither keeps its color.
        for (int i = 0; i < autoFillSecondImgSet.transform.childCount; i++) {
            Image tmpImgComp = autoFillSecondImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = autoFillSecondImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.color = new Color(1, 1, 1, 0);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.color = new Color(1, 1, 1, 0);

            }
        }

        autoFillPointerImg.color = new Color(1, 1, 1, 0);
        autoFillImg3.color = autoFillFadeOutColor;
        autoFillImg4.color = autoFillFadeOutColor;

        autoFillFirstImgSet.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        for (int i = 0; i < autoFillFirstImgSet.transform.childCount; i++) {
            Image tmpImgComp = autoFillFirstImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = autoFillFirstImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.color = new Color(1, 1, 1, 0.4f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.color = new Color(1, 1, 1, 0.4f);

            }
        }

        // Color addition is per channel, so a fade-out color of (0.5, 0.5, 0.5, 0) becomes (0.5,
        // 0.5, 0.5, 0.4), matching the 0.4 alpha of the first set.
        autoFillImg1.color = autoFillFadeOutColor + new Color(0, 0, 0, 0.4f);
        autoFillImg2.color = autoFillFadeOutColor + new Color(0, 0, 0, 0.4f);

        cancelNameImg.color = new Color(1, 1, 1, 0);
        touchImg.color = new Color(1, 1, 1, 0);

        // LoopCancel fades these fills out and shrinks them to 0.8, so a reset has to restore both
        // color and scale.
        cancelFillImg1.color = new Color(1, 1, 1, 1);
        cancelFillImg2.color = new Color(1, 1, 1, 1);

        cancelFillImg1.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        cancelFillImg2.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

        cancelChangeFingerImg.sprite = oneFingerSpr;


        cancelSecondImgSet.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        for (int i = 0; i < cancelSecondImgSet.transform.childCount; i++) {
            Image tmpImgComp = cancelSecondImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = cancelSecondImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.color = new Color(1, 1, 1, 0);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.color = new Color(1, 1, 1, 0);

            }
        }
        cancelPointerImg.color = new Color(1, 1, 1, 0);

        cancelFirstImgSet.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        for (int i = 0; i < cancelFirstImgSet.transform.childCount; i++) {
            Image tmpImgComp = cancelFirstImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = cancelFirstImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.color = new Color(1, 1, 1, 0.4f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.color = new Color(1, 1, 1, 0.4f);
            }
        }
    }

    /// <summary>
    /// Stops whichever demo stages are stored and clears both handles, so a second call does
    /// nothing.
    /// </summary>
    void StopMyCoroutine() {

        if (cancelRoutine != null) {
            StopCoroutine(cancelRoutine);

        }
        if (autoFillRoutine != null) {
            StopCoroutine(autoFillRoutine);

        }


        cancelRoutine = null;
        autoFillRoutine = null;
    }

    /// <summary>
    /// Hides its own button, shows the cancel button, and stores the intro's handle so a later
    /// reset can stop it.
    /// </summary>
    public void StartAutoFillTip() {

        ResetPanel();

        cancelBtn.SetActive(true);
        autofillBtn.SetActive(false);

        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        autoFillRoutine = StartCoroutine(StartAutoFill());


    }

    /// <summary>
    /// Timeline from the tap: at 0 s the first set and fills 1 and 2 fade in over 0.5 s, at 1 s the
    /// pointer, at 2 s the second set and fills 3 and 4, and at 2.5 s the loop takes over.
    /// </summary>
    IEnumerator StartAutoFill() {

        //1 fillling 
        autoFillFirstImgSet.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.5f);

        for (int i = 0; i < autoFillFirstImgSet.transform.childCount; i++) {
            Image tmpImgComp = autoFillFirstImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = autoFillFirstImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            }
        }

        autoFillImg1.DOKill();
        autoFillImg2.DOKill();

        autoFillImg1.DOColor(autoFillColor, 0.5f);
        autoFillImg2.DOColor(autoFillColor, 0.5f);


        yield return new WaitForSeconds(1f);

        //2 손가락
        autoFillPointerImg.color = new Color(1, 1, 1, 0);
        autoFillPointerImg.DOColor(new Color(1, 1, 1, 1), 0.5f);

        //3 filling 3 end
        yield return new WaitForSeconds(1f);

        autoFillSecondImgSet.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.5f);

        for (int i = 0; i < autoFillSecondImgSet.transform.childCount; i++) {
            Image tmpImgComp = autoFillSecondImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = autoFillSecondImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            }
        }

        //4 다채움
        autoFillImg3.DOKill();
        autoFillImg4.DOKill();
        autoFillCheckText.DOKill();
        autoFillCheckImg1.DOKill();
        autoFillCheckImg2.DOKill();
        autoFillFingerImg.DOKill();


        autoFillImg3.DOColor(autoFillColor, 0.5f);
        autoFillImg4.DOColor(autoFillColor, 0.5f);
        autoFillCheckText.DOColor(new Color(0, 0, 0, 1), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // The intro ends after starting the loop, so its handle is replaced with the loop's and
        // StopMyCoroutine stops the right one.
        autoFillRoutine = null;

        autoFillRoutine = StartCoroutine(LoopAutoFill());
    }

    /// <summary>
    /// One pass: hide the check elements, at 1 s fade in text, finger and click, at 2 s the first
    /// check, at 2.3 s the second, then restart at 4.3 s.
    /// </summary>
    IEnumerator LoopAutoFill() {
        //채우기 끝
        //checked

        autoFillCheckText.color = new Color(0, 0, 0, 1);
        autoFillCheckImg1.color = new Color(1, 1, 1, 0);
        autoFillCheckImg2.color = new Color(1, 1, 1, 0);
        autoFillFingerImg.color = new Color(1, 1, 1, 0);
        autoFillClickImg.color = new Color(1, 1, 1, 0);


        yield return new WaitForSeconds(1f);

        autoFillCheckText.DOColor(new Color(1, 1, 1, 1), 0.2f);
        autoFillFingerImg.DOColor(new Color(1, 1, 1, 1), 0.2f);
        autoFillClickImg.DOColor(autoFillColor, 0.2f);

        yield return new WaitForSeconds(1f);

        autoFillCheckImg1.DOColor(new Color(1, 1, 1, 1), 0.2f);

        yield return new WaitForSeconds(0.3f);

        autoFillCheckImg2.DOColor(new Color(1, 1, 1, 1), 0.2f);

        yield return new WaitForSeconds(2f);


        autoFillRoutine = null;

        // Each pass ends by starting the next copy and storing its handle, so one pass runs at a
        // time.
        autoFillRoutine = StartCoroutine(LoopAutoFill());
    }

    /// <summary>
    /// Mirror of StartAutoFillTip: hides the cancel button, shows the auto-fill one and starts the
    /// cancel intro.
    /// </summary>
    public void StartCancelTip() {

        ResetPanel();

        cancelBtn.SetActive(false);
        autofillBtn.SetActive(true);

        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        cancelRoutine = StartCoroutine(StartCancel());

    }

    /// <summary>
    /// Timeline: at 0 s the first set fades in, at 1 s the pointer, at 2 s the second set, and the
    /// loop starts at once, so its first 1 s wait overlaps the second set's 0.5 s fade.
    /// </summary>
    IEnumerator StartCancel() {

        //1번 filling 1개 
        cancelFirstImgSet.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.5f);

        for (int i = 0; i < cancelFirstImgSet.transform.childCount; i++) {
            Image tmpImgComp = cancelFirstImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = cancelFirstImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            }
        }

        yield return new WaitForSeconds(1f);

        //2번 손가락이 위로 
        cancelPointerImg.color = new Color(1, 1, 1, 0);
        cancelPointerImg.DOColor(new Color(1, 1, 1, 1), 0.5f);

        //3번 filling 3개 
        yield return new WaitForSeconds(1f);

        cancelSecondImgSet.GetComponent<Image>().DOColor(new Color(1, 1, 1, 1), 0.5f);

        for (int i = 0; i < cancelSecondImgSet.transform.childCount; i++) {
            Image tmpImgComp = cancelSecondImgSet.transform.GetChild(i).GetComponent<Image>();
            Text tmpTxtComp = cancelSecondImgSet.transform.GetChild(i).GetComponent<Text>();

            if (tmpImgComp != null) {
                tmpImgComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            } else if (tmpTxtComp != null) {
                tmpTxtComp.DOColor(new Color(1, 1, 1, 1), 0.5f);

            }
        }


        // Stopping and hiding the name and touch images lets the first loop pass start with them
        // hidden.
        cancelNameImg.DOKill();
        cancelNameImg.color = new Color(1, 1, 1, 0);

        touchImg.DOKill();
        touchImg.color = new Color(1, 1, 1, 0);

        cancelRoutine = null;
        cancelRoutine = StartCoroutine(LoopCancel());

    }

    /// <summary>
    /// One pass of about 3.3 s: restore fills and one finger, after 1 s switch to two fingers and
    /// punch the touch image, after 0.3 s fade in the name while the fills fade out and shrink to
    /// 0.8 over 1 s, then wait 2 s.
    /// </summary>
    IEnumerator LoopCancel() {

        //상하운동
        touchImg.color = new Color(1, 1, 1, 0);
        cancelNameImg.color = new Color(1, 1, 1, 0);
        cancelFillImg1.color = new Color(1, 1, 1, 1);
        cancelFillImg2.color = new Color(1, 1, 1, 1);

        cancelFillImg1.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        cancelFillImg2.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

        cancelChangeFingerImg.sprite = oneFingerSpr;

        yield return new WaitForSeconds(1f);

        cancelChangeFingerImg.sprite = twoFingerSpr;

        touchImg.color = new Color(1, 1, 1, 1);
        // Punch of 0.1 in scale over 0.3 s with 10 vibrations and elasticity 1; DOTween punches
        // return to the starting scale.
        touchImg.rectTransform.DOPunchScale(new Vector2(0.1f, 0.1f), 0.3f, 10, 1);
        yield return new WaitForSeconds(0.3f);

        cancelNameImg.DOColor(new Color(1, 1, 1, 1), 0.2f);


        cancelFillImg1.DOColor(new Color(1, 1, 1, 0), 1f);
        cancelFillImg2.DOColor(new Color(1, 1, 1, 0), 1f);
        cancelFillImg1.GetComponent<RectTransform>().DOScale(new Vector2(0.8f, 0.8f), 1f);
        cancelFillImg2.GetComponent<RectTransform>().DOScale(new Vector2(0.8f, 0.8f), 1f);

        yield return new WaitForSeconds(2f);

        cancelRoutine = null;

        cancelRoutine = StartCoroutine(LoopCancel());
    }


    /// <summary>
    /// Killing the transform tween first keeps an unfinished open from fighting the close; InBack
    /// grows slightly before shrinking to 0, and deactivating in OnComplete also stops this
    /// object's coroutines.
    /// </summary>
    public void ClosePanel() {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);

        transform.DOKill();
        transform.DOScale(0, 0.5f).SetEase(Ease.InBack)
            .OnComplete(() => {

                Singleton<DataBase>.GetInstance.pupUpDelegate = null;
                gameObject.SetActive(false);
            });


    }

    /// <summary>
    /// Activating first runs OnEnable, which resets the demos and registers the close delegate,
    /// before the panel grows from 0 to 1 with an OutBack overshoot.
    /// </summary>
    public void OpenPanel() {
        gameObject.SetActive(true);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);

        transform.DOKill();
        transform.localScale = new Vector3(0f, 0f, 0f);
        transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);


    }
}
