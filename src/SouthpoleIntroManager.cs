/*
 * Plays the south pole intro cutscene while the List scene loads in the background with activation
 * held back, then releases it. IntroStart runs three scene animations, swaps them out for scene 4,
 * fades out, and only then allows activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SouthpoleIntroManager : MonoBehaviour {
    public Animator shakeAni;
    public Animator fadeOutAni;

    public Animator scene1Ani;
    public Animator scene2Ani;
    public Animator scene3Ani;
    public Animator scene4Ani;
    public Animator scene5Ani;

    public GameObject shutDownObj;

    AsyncOperation listSceneAsyncFunc;

    void Start() {

        Singleton<GPGSMng>.GetInstance.AdmobOff();

        listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
        Singleton<SoundManager>.GetInstance.playBGM();

        // This still runs in the same frame as the load request, so activation is blocked before
        // the scene can switch.
        listSceneAsyncFunc.allowSceneActivation = false;

        StartCoroutine(IntroStart());
    }

    IEnumerator IntroStart() {
        
        fadeOutAni.Play("StartFadeInAni");

        yield return new WaitForSeconds(1f);
        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_Intro);
        scene1Ani.Play("SouthpoleScene1Ani");
        yield return new WaitForSeconds(3.5f);
        scene2Ani.Play("SouthpoleScene2Ani");
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Intro_Southpole_SystemOut);
        yield return new WaitForSeconds(3.2f);

        scene3Ani.Play("SouthpoleScene3Ani");
        yield return new WaitForSeconds(3.5f);

        // Hides the first three scene objects and shows scene 4 before its animation is played.
        scene1Ani.transform.gameObject.SetActive(false);
        scene2Ani.transform.gameObject.SetActive(false);
        scene3Ani.transform.gameObject.SetActive(false);
        scene4Ani.transform.gameObject.SetActive(true);

        scene4Ani.Play("SouthpoleScene4Ani");
        yield return new WaitForSeconds(3.5f);

        fadeOutAni.Play("FadeOutAni");
        yield return new WaitForSeconds(1.5f);

        Singleton<DataBase>.GetInstance.listFadeInEffectOn = true;
        // Runs after 16.2 seconds of waits (1 + 3.5 + 3.2 + 3.5 + 3.5 + 1.5); the held List load
        // may then finish and replace this scene.
        listSceneAsyncFunc.allowSceneActivation = true;
    }

}
