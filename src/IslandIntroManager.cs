/*
 * Runs a timed island cutscene while the List scene loads in the background, then hands over to
 * it. Start requests the load with activation held back before it starts IntroStart. The
 * coroutine's animator steps, sound cues and fades then play while loading continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IslandIntroManager : MonoBehaviour {
    public Animator shakeAni;
    public Animator fadeOutAni;

    public Animator scene1Ani;
    public Animator scene2Ani;
    public Animator scene3Ani;
    public Animator scene4Ani;
    public Animator scene5Ani;

    AsyncOperation listSceneAsyncFunc;

    void Start() {
        listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
        // This is set in the same frame as the request, before any yield, so the List scene cannot
        // activate before the cutscene ends.
        listSceneAsyncFunc.allowSceneActivation = false;

        Singleton<GPGSMng>.GetInstance.AdmobOff();
        Singleton<SoundManager>.GetInstance.playBGM();

        StartCoroutine(IntroStart());
    }

    IEnumerator IntroStart() {
        fadeOutAni.Play("StartFadeInAni");

        yield return new WaitForSeconds(1f);

        scene1Ani.Play("IslandScene1Ani");
        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_Intro);

        yield return new WaitForSeconds(3.5f);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Intro_Island_SeaWave);
        scene2Ani.Play("IslandScene2Ani");
        yield return new WaitForSeconds(3.5f);

        scene3Ani.Play("IslandScene3Ani");
        yield return new WaitForSeconds(1f);

        shakeAni.Play("Shake");
        yield return new WaitForSeconds(1f);

        fadeOutAni.Play("FadeOutAni");
        yield return new WaitForSeconds(2f);
        shakeAni.Play("NoAni");
        // The earlier scenes are swapped for scene 4 in the same frame that FadeInAni starts, so
        // the change happens behind the fade.
        fadeOutAni.Play("FadeInAni");

        scene1Ani.transform.gameObject.SetActive(false);
        scene2Ani.transform.gameObject.SetActive(false);
        scene3Ani.transform.gameObject.SetActive(false);
        scene4Ani.transform.gameObject.SetActive(true);

        scene4Ani.Play("IslandScene4Ani");
        yield return new WaitForSeconds(4f);

        fadeOutAni.Play("FadeOutAni");
        yield return new WaitForSeconds(1.5f);

        Singleton<DataBase>.GetInstance.listFadeInEffectOn = true;
        // Reached after 17.5 seconds of waits; the flag is set first so it is already true when
        // the List scene activates.
        listSceneAsyncFunc.allowSceneActivation = true;
    }

}
