/*
 * Keeps two audio sources on its object, a looping one for background music and one for short
 * effects, and plays clips that other code passes in through the shared singleton instance. Start
 * creates both sources and then loads the saved volumes, so playBGM, playEFT and the volume
 * methods rely on Start having run. Volumes are stored in PlayerPrefs as integers under BgmVolume
 * and EftVolume, and each play call reapplies the current volume field to its source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : Singleton<SoundManager> {

    #region ........Define

    //Output
    AudioSource bgmOutput;
    AudioSource eftOutput;

    //BGM
    public AudioClip bgm_Main;
    public AudioClip bgm_Intro;
    public AudioClip bgm_List_Jungle;
    public AudioClip bgm_List_Island;
    public AudioClip bgm_List_Southpole;
    public AudioClip bgm_Game;

    //Effect
    public AudioClip eft_BtnClick;
    public AudioClip eft_GetCoin1;
    public AudioClip etf_GetCoin2;
    public AudioClip eft_PageMove;
    public AudioClip eft_HowTo_YelloLine;
    public AudioClip eft_Intro_Island_SeaWave;
    public AudioClip eft_Intro_Jungle_PlaneBreak;
    public AudioClip eft_Intro_Southpole_SystemOut;
    public AudioClip eft_List_Ending;
    public AudioClip eft_Game_Clear;
    public AudioClip eft_Game_Fail;
    public AudioClip eft_Game_TileTouch1;
    public AudioClip eft_Game_TileTouch2;
    public AudioClip eft_Game_TileTouch3;


    //Valume
    public float eftVolume;
    public float bgmVolume;

    #endregion

    #region ........Unity Funcs

    void Start() {
        Singleton<SoundManager>.GetInstance.bgmOutput = gameObject.AddComponent<AudioSource>();
        Singleton<SoundManager>.GetInstance.eftOutput = gameObject.AddComponent<AudioSource>();
        Singleton<SoundManager>.GetInstance.bgmOutput.loop = true;

        // Volumes are loaded only after both sources exist, since the setting methods write to
        // them.
        Singleton<SoundManager>.GetInstance.bgmVolumeSetting();
        Singleton<SoundManager>.GetInstance.eftVolumeSetting();

    }

    #endregion

    #region ........Out Funcs

    /// <summary>
    /// Restarts only when the clip differs, so calling it again with the clip already playing
    /// leaves playback uninterrupted.
    /// </summary>
    public void playBGM(AudioClip source = null) {

        if (bgmOutput.clip != source) {

            bgmOutput.volume = bgmVolume;
            bgmOutput.clip = source;
            bgmOutput.Play();
        }


    }

    public void playEFT(AudioClip source) {

        eftOutput.volume = eftVolume;
        // PlayOneShot lets effects overlap instead of replacing each other on the one source.
        eftOutput.PlayOneShot(source);
    }

    public void bgmVolumeSetting() {

        // A missing key is first saved as 1; both branches then read the stored integer, so the
        // volume field holds a whole number.
        if (!PlayerPrefs.HasKey("BgmVolume")) {
            PlayerPrefs.SetInt("BgmVolume", 1);
            bgmVolume = PlayerPrefs.GetInt("BgmVolume");
            bgmOutput.volume = bgmVolume;

        } else {
            bgmVolume = PlayerPrefs.GetInt("BgmVolume");
            bgmOutput.volume = bgmVolume;

        }

    }

    public void eftVolumeSetting() {

        if (!PlayerPrefs.HasKey("EftVolume")) {
            PlayerPrefs.SetInt("EftVolume", 1);
            eftVolume = PlayerPrefs.GetInt("EftVolume");
            eftOutput.volume = eftVolume;

        } else {
            eftVolume = PlayerPrefs.GetInt("EftVolume");
            eftOutput.volume = eftVolume;

        }

    }

    #endregion



}
