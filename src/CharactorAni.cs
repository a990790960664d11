/*
 * Swaps the sprite of one UI Image through timed frame sequences run as coroutines, with the
 * handle of the running one kept in charactorAni. Start begins a self-repeating idle loop.
 * StartMapOpenAni, StartMapCloseAni and MapChangeAni each stop the stored coroutine and start a
 * one-shot sequence. Open and change end by starting the map idle loop, and close ends by
 * returning to the plain idle loop. charactorAniSprSet must hold at least four sprites, since
 * indices 0 to 3 are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharactorAni : MonoBehaviour
{
    public Image charactorImg;
    public Sprite[] charactorAniSprSet;
    public Sprite charactorSpinNeckSpr;
    public Sprite charactorIdleAni;
    public Sprite charactorMapIdleAni;
    /// <summary>
    /// Each sequence stores the handle of the coroutine it starts next, so stopping this handle
    /// halts whichever step of the chain is running.
    /// </summary>
    Coroutine charactorAni;
    int curAni;
    // Start is called before the first frame update
    void Start()
    {
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorIdleAni());
    }

    public void StartMapOpenAni()
    {
        // Stopping first keeps two chains from setting the sprite in turn.
        if (charactorAni != null)
        {
            StopCoroutine(charactorAni);
        }
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorAni());
    }


    public void StartMapCloseAni()
    {
        if (charactorAni!=null)
        {
            StopCoroutine(charactorAni);
        }
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorAniRe());
    }

    public void MapChangeAni()
    {
        if (charactorAni != null)
        {
            StopCoroutine(charactorAni);
        }
        charactorAni = null;
        charactorAni = StartCoroutine(PlayMapChangeAni());
    }

    /// <summary>
    /// Shows frames 0 to 3 at 0.2 s each and holds frame 3 for 1 s before handing over to the map
    /// idle loop.
    /// </summary>
    IEnumerator PlayCharactorAni()
    {
        charactorImg.sprite = charactorAniSprSet[0];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[1];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[2];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[3];
        yield return new WaitForSeconds(1f);
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorMapIdleAni());
    }

    IEnumerator PlayCharactorMapIdleAni()
    {
        charactorImg.sprite = charactorMapIdleAni;
        yield return new WaitForSeconds(0.5f);
        charactorImg.sprite = charactorAniSprSet[3];
        // The integer overload excludes the maximum, so this waits 2, 3 or 4 whole seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2,5));
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorMapIdleAni());
    }

    /// <summary>
    /// Plays the open frames in reverse, ending on frame 0, then goes back to the plain idle loop.
    /// </summary>
    IEnumerator PlayCharactorAniRe()
    {
        charactorImg.sprite = charactorAniSprSet[3];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[2];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[1];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[0];
        yield return new WaitForSeconds(1f);
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorIdleAni());
    }

    IEnumerator PlayCharactorIdleAni()
    {
        // Range(0,3) yields 0, 1 or 2, so the short idle sprite plays two times in three. The
        // spin-neck sprite plays one time in three and is held for 3 to 5 seconds.
        if(UnityEngine.Random.Range(0,3) !=0)
        {
            charactorImg.sprite=charactorIdleAni;
            yield return new WaitForSeconds(0.5f);
            charactorImg.sprite=charactorAniSprSet[0];
        }
        else
        {
            charactorImg.sprite = charactorSpinNeckSpr;
            yield return new WaitForSeconds(UnityEngine.Random.Range(3, 6));
            charactorImg.sprite = charactorAniSprSet[0];
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorIdleAni());
    }

    /// <summary>
    /// Runs frames 3, 2, 1, 2, 3, so it ends on frame 3, the same frame the map idle loop returns
    /// to.
    /// </summary>
    IEnumerator PlayMapChangeAni()
    {
        charactorImg.sprite = charactorAniSprSet[3];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[2];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[1];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[2];
        yield return new WaitForSeconds(0.2f);
        charactorImg.sprite = charactorAniSprSet[3];
        yield return new WaitForSeconds(1f);
        charactorAni = null;
        charactorAni = StartCoroutine(PlayCharactorMapIdleAni());
    }

}
