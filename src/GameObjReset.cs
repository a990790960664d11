/*
 * Every delayTime seconds, deactivates each object in gameObj, waits one frame and reactivates
 * them, so OnEnable code such as FillImgObj's fill replays; each pass starts the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjReset : MonoBehaviour {

    public GameObject[] gameObj;
    public float delayTime = 10f;

    void Start () {
        StartCoroutine(LoopStart());	
	}

    IEnumerator LoopStart() {

        yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < gameObj.Length; i++) {

            gameObj[i].SetActive(false);
        }

        yield return null;

        for (int i = 0; i < gameObj.Length; i++) {

            gameObj[i].SetActive(true);
        }


        StartCoroutine(LoopStart());





    }

}
