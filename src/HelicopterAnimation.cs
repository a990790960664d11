/*
 * Shows a helicopter after a random delay, then loops forever, playing one of two animations
 * chosen at random with a 12–16 second pause between them. It hides its Image when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelicopterAnimation : MonoBehaviour
{
    private Animator myAni;

    private void OnEnable()
    {
        myAni = gameObject.GetComponent<Animator>();

        StartCoroutine(AniStart());
    }

    private void OnDisable()
    {
        myAni.gameObject.GetComponent<Image>().enabled = false;
    }

    private IEnumerator AniStart()
    {
        // Integer Random.Range excludes the maximum, so the wait is 3 to 6 whole seconds.
        yield return new WaitForSeconds(Random.Range(3, 7));

        myAni.gameObject.GetComponent<Image>().enabled = true;

        StartCoroutine(AniPlay());
    }

    private IEnumerator AniPlay()
    {
        Random.seed = (int)(Time.time * Time.time);

        if(Random.Range(0,2) == 1)
        {
            myAni.Play("HelicopterAni1");
        }
        else
        {
            myAni.Play("HelicopterAni2");
        }

        yield return new WaitForSeconds(Random.Range(12, 17));

        myAni.Play("NoAni");
        StartCoroutine(AniPlay());
    }
}
