/*
 * Plays a timed intro cutscene while the List scene loads in the background, then lets that scene
 * take over. Start begins the load with activation held back and launches the IntroStart
 * coroutine. IntroStart steps the scene animators on fixed WaitForSeconds delays, pulses the shake
 * animator, fades out and finally releases activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour {
    public Animator shakeAni;
    public Animator fadeOutAni;

    public Animator scene1Ani;
    public Animator scene2Ani;
    public Animator scene3Ani;
    public Animator scene4Ani;
    public Animator scene5Ani;

    /// <summary>
    /// Handle to the background List load, kept so IntroStart can release it at the end.
    /// </summary>
    AsyncOperation listSceneAsyncFunc;

    void Start() {
        Singleton<GPGSMng>.GetInstance.AdmobOff();
        Singleton<SoundManager>.GetInstance.playBGM();

        listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
        // Holding activation lets the load continue during the cutscene without switching scenes
        // early.
        listSceneAsyncFunc.allowSceneActivation = false;

        StartCoroutine(IntroStart());
    }

    IEnumerator IntroStart() {

        fadeOutAni.Play("StartFadeInAni");
        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_Intro);

        yield return new WaitForSeconds(1f);

        scene1Ani.Play("IntroScene1Ani");

        yield return new WaitForSeconds(2.5f);

        scene2Ani.Play("IntroScene2Ani");

        yield return new WaitForSeconds(3.5f);

        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Intro_Jungle_PlaneBreak);
        shakeAni.Play("Shake");
        scene3Ani.Play("IntroScene3Ani");

        // Shake plays for 0.3 seconds and is then replaced with NoAni, giving a short jolt.
        yield return new WaitForSeconds(0.3f);
        shakeAni.Play("NoAni");
        yield return new WaitForSeconds(2.5f);

        scene1Ani.transform.gameObject.SetActive(false);
        scene2Ani.transform.gameObject.SetActive(false);
        scene3Ani.transform.gameObject.SetActive(false);
        scene5Ani.transform.gameObject.SetActive(true);

        scene4Ani.Play("IntroScene4Ani");
        shakeAni.Play("Shake");

        yield return new WaitForSeconds(0.3f);
        shakeAni.Play("NoAni");
        yield return new WaitForSeconds(2.7f);

        fadeOutAni.Play("FadeOutAni");
        yield return new WaitForSeconds(1.5f);
        shakeAni.Play("NoAni");

        Singleton<DataBase>.GetInstance.listFadeInEffectOn = true;
        // Reached after 14.3 seconds of waits in total; releasing activation lets the held load
        // finish and replace this scene.
        listSceneAsyncFunc.allowSceneActivation = true;
    }
}
