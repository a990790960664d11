/*
 * Runs the cooldown for a rewarded-ad button and keeps the last viewing time in PlayerPrefs under
 * "LastAdViewTime". OnEnable and LastAdViewTimeReset both load that time, show the inactive
 * sprites and the timer, disable the button and start CountStart. Each second CountStart draws the
 * remaining mm:ss until adActiveTime minutes have passed. It then waits for GPGSMng to report a
 * rewarded video ready before enabling the button, and a click starts the cooldown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TimeCount : MonoBehaviour
{
    Button adViewBtn;
    public GameObject adCountTimer;
    public Image minutes10Img;
    public Image minites1Img;
    public Image seconds10Img;
    public Image seconds1Img;
    public Image btnImg;
    public Image bgImg;
    /// <summary>
    /// Indexed by digit value, so entries 0 to 9 must be the digit sprites in that order.
    /// </summary>
    public Sprite[] countTexSet = new Sprite[10];
    public Sprite activeBtnImg;
    public Sprite unActiveBtnImg;
    public Sprite activeBgImg;
    public Sprite unActiveBgImg;
    int adActiveTime = 1;
    bool adOn = false;
    System.DateTime lastDateTime;
    void OnEnable()
    {
        adViewBtn = gameObject.GetComponent<Button>();       
        if (adViewBtn)
        {
            // Taken off first, so that enabling again does not add a second listener.
            adViewBtn.onClick.RemoveListener(LastAdViewTimeReset);
            adViewBtn.onClick.AddListener(LastAdViewTimeReset);
        }
        if (!PlayerPrefs.HasKey("LastAdViewTime"))
        {
            // A fixed time long past makes the first check find the cooldown already over.
            PlayerPrefs.SetString("LastAdViewTime", new System.DateTime(2000, 5, 30, 12, 3, 14).ToString());
        }
        string timeStr = PlayerPrefs.GetString("LastAdViewTime");
        lastDateTime = System.DateTime.Parse(timeStr);

        btnImg.sprite = unActiveBtnImg;
        bgImg.sprite = unActiveBgImg;
        adOn = false;
        adCountTimer.SetActive(true);
        adViewBtn.interactable = false;
        adActiveTime = DataBase.adActiveTime;
        StartCoroutine(CountStart());
    }

    IEnumerator CountStart()
    {
        if (!adOn)
        {
            var compareTime = System.DateTime.Now - lastDateTime;
            // Whole minutes only: 1 min 59 s gives 1, which is still below an adActiveTime of 2.
            int waitTime = (int)compareTime.TotalMinutes;
            if (waitTime < adActiveTime)
            {
                // With adActiveTime 5 and 2:15 elapsed: min = 5 - 1 - 2 = 2 and sec = 59 - 15 =
                // 44, so the timer shows 02:44.
                int min = adActiveTime - 1 - compareTime.Minutes;
                int sec = 59 - compareTime.Seconds;
                minutes10Img.sprite = countTexSet[min / 10];
                minites1Img.sprite = countTexSet[min % 10];
                seconds10Img.sprite = countTexSet[sec / 10];
                seconds1Img.sprite = countTexSet[sec % 10];
                yield return new WaitForSeconds(1f);
                // Instead of looping, each pass starts a fresh coroutine after one second and the
                // current one ends.
                StartCoroutine(CountStart());
            }
            else
            {
                // Cooldown is over, so the button waits for a ready rewarded video, checking again
                // each second with the timer hidden.
                if (Singleton<GPGSMng>.GetInstance.GetRewardBasedVideoReady())
                {
                    adOn = true;
                    if (adCountTimer.activeSelf)
                    {
                        adCountTimer.SetActive(false);
                    }
                    if (!adViewBtn.interactable)
                    {
                        adViewBtn.interactable = true;
                    }
                    btnImg.sprite = activeBtnImg;
                    bgImg.sprite = activeBgImg;
                
                    yield break;
                }
                else
                {
                    if (adCountTimer.activeSelf)
                    {
                        adCountTimer.SetActive(false);
                    }                
                    yield return new WaitForSeconds(1f);
                    StartCoroutine(CountStart());
                }
            }
            

        }
    }

    public void LastAdViewTimeReset()
    {
        // The time is written and then parsed back, so lastDateTime has exactly the precision
        // later loads will read.
        PlayerPrefs.SetString("LastAdViewTime", System.DateTime.Now.ToString());
        string timeStr = PlayerPrefs.GetString("LastAdViewTime");
        lastDateTime = System.DateTime.Parse(timeStr);

        btnImg.sprite = unActiveBtnImg;
        bgImg.sprite = unActiveBgImg;
        adOn = false;
        adCountTimer.SetActive(true);
        adViewBtn.interactable = false;
        adActiveTime = DataBase.adActiveTime;
        StartCoroutine(CountStart());
    }

}
