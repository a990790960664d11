/*
 * Runs the in-game HUD for the puzzle board: it places and animates the button sets, the joypad,
 * the pen controller, the life panel and the camera root, keeps the option toggles, and shows the
 * fail and success panels. Start first sets the layout offsets from the screen's height-to-width
 * ratio, then AllOptionSetting restores saved options from PlayerPrefs and plays the opening
 * animation. Almost every layout decision reads two PlayerPrefs keys each time: UIMode (1 puts the
 * select buttons on the right, 2 on the left) and ControlMode (0 screen touch, 1 joypad, 2 pen).
 * Camera moves, side switches, pen transitions and life panel moves each run in a coroutine whose
 * handle is stopped before a new one starts, so only one of each kind is active. GameManager
 * receives the chosen HP bar, auto fill, controller type and pad speed settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Fields are assigned in the inspector, except the coroutine handles and the two private flags,
/// which exist only at run time.
/// </summary>
public class GameUImanager : MonoBehaviour {
    /// <summary>
    /// Receives hpBarOnMode, AutoFillClossMode, SelectControllerType and PadSpeedControl calls. It
    /// also supplies the board bounds, the size, the colors and the name for the success panel.
    /// </summary>
    public GameManager gameManager;
    public GameObject gameBoardObj;
    /// <summary>
    /// MapMoveStart moves only the x of this transform and always resets y and z to 0, so any
    /// vertical offset given to it is lost on the first move.
    /// </summary>
    public Transform cameraPos;

    public RectTransform selectBtnSet;
    public RectTransform selectBtn;
    public RectTransform checkBtn;
    public RectTransform dragBtn;

    /// <summary>
    /// The pad set rests at anchored y -112 when shown and is parked at y -800, below the screen,
    /// in touch and pen modes.
    /// </summary>
    public RectTransform padControllerSet;
    public RectTransform penControllerSet;

    public RectTransform lifePanel;
    public RectTransform coinPanel;

    public Image padUpBtnImg;
    public Image padDownBtnImg;
    public Image padRightBtnImg;
    public Image padLeftBtnImg;
    /// <summary>
    /// Scaled to 1.25 in every joypad layout and never scaled back in this class.
    /// </summary>
    public RectTransform noTouchZone;
    public GameObject bigJoystick;

    /// <summary>
    /// Flipped by OptionBarOn and forced false by OptionBarOff, so the Android back key and the
    /// option button share one open state.
    /// </summary>
    public bool optionOn = false;

    public Image selectBtnImg;
    public Image checkBtnImg;

    public Sprite selectBtnSelectSpr;
    public Sprite selectBtnUnselectSpr;
    public Sprite checkBtnSelectSpr;
    public Sprite checkBtnUnselectSpr;

    public GameObject optionBar;
    public GameObject optionBarBackBoard;
    public GameObject backBtn;
    public Image optionBtnImg;
    public Sprite optionOnSpr;
    public Sprite optionOffSpr;

    public Image bgmBtnImg;
    public Image soundBtnImg;
    public Image controlPadBtnImg;
    public Image penPadBtnImg;
    public Image lifeBtnImg;
    public Image autoFillBtnImg;
    public Image uiChangeBtnImg;

    public Sprite bgmOnSpr;
    public Sprite bgmOffSpr;
    public Sprite soundOnSpr;
    public Sprite soundOffSpr;
    public Sprite controlPadOnSpr;
    public Sprite controlPadOffSpr;
    public Sprite penPadOnSpr;
    public Sprite penPadOffSpr;
    public Sprite lifeOnSpr;
    public Sprite lifeOffSpr;
    public Sprite autoFillOnSpr;
    public Sprite autoFillOffSpr;
    public Sprite leftUISpr;
    public Sprite CenterUISpr;
    public Sprite rightUISpr;

    public GameObject LifePanelObj;
    /// <summary>
    /// LifeAniPlay indexes this with 0 to 5, so it needs at least six sprites.
    /// </summary>
    public Sprite[] lifeNum;
    /// <summary>
    /// LifeAniStart shows frames 0, 1, 2 and then 0 again, so it needs at least three sprites.
    /// </summary>
    public Sprite[] lifeBrokenAni;
    public Image lifeImg;
    public Image lifeNumImg;
    /// <summary>
    /// Kept so a new life hit can stop the previous crack animation before it finishes.
    /// </summary>
    Coroutine lifeAni;

    public GameObject padSpeedController;
    /// <summary>
    /// Indexed by the pad speed value 0, 1 or 2, and the selection marker is reparented under the
    /// chosen entry.
    /// </summary>
    public Transform[] padSpeedBtnSet;
    public Transform speedSelectObj;

    public Image padDragObj;
    public Sprite padDragOnSpr;
    public Sprite padDragOffSpr;

    /// <summary>
    /// All eight layout values are overwritten by ViewSizeCheck in Start, so inspector values here
    /// have no effect at run time. The btnSetPosX values are UI anchored x offsets, and the board
    /// values are camera x positions in world units.
    /// </summary>
    public float leftBtnSetPosX;
    public float rightBtnSetPosX;
    public float centerBtnSetPosX;
    public float padBtnPosX;
    public float padbtnSize;
    public float boardLeftPos;
    public float boardRightPos;
    public float boardCenterPos;

    public GameObject airPlaneObj;
    public GameObject fishingManObj;
    public GameObject basketBoyObj;
    public GameObject backGroundObj;

    /// <summary>
    /// Each handle is stopped and cleared before a replacement starts. MapMoveStart also writes its
    /// own chained continuation back into GameBoardMove.
    /// </summary>
    Coroutine GameBoardMove;
    Coroutine UIBtnMove;
    Coroutine PenStart;

    public GameObject selectNumViewObj;
    public Text selectNumText;

    public GameObject noTouchPanel;
    public GameObject failObj;
    public GameObject failJungleIllustObj;
    public GameObject failIslandIllustObj;
    public GameObject failSouthpoleIllustObj;

    public GameObject SuccessObj;
    public GameObject successJungleIllustObj;
    public GameObject successIslandIllustObj;
    public GameObject successSouthpoleIllustObj;
    public GameObject successJungleAniOBj;
    public GameObject successIslandAniOBj;
    public GameObject successSouthpoleAniObj;
    public GameObject successEftObj;

    public Text clueText;
    public Image clueImage;

    /// <summary>
    /// Restarted on every side or mode relayout, so a half-finished drop and rise of the life panel
    /// is cut off, not queued.
    /// </summary>
    Coroutine lifePanelMove;

    public GameObject cancelTipObj;
    /// <summary>
    /// Its screen position is turned into a world x by BtnSetFadeFunc to test whether the board
    /// lies under the buttons.
    /// </summary>
    public RectTransform btnSetPos;
    /// <summary>
    /// True while the select, check and drag images are faded to 0.3 alpha. It stops BtnSetFadeFunc
    /// from restarting the same fade on every call.
    /// </summary>
    bool fadeOn = false;
    /// <summary>
    /// False until AllOptionSetting has applied the saved control mode. This keeps
    /// ControlModeSetting from starting a second relayout while the opening layout from
    /// StartUIModeSetting is still running.
    /// </summary>
    bool gameStart = false;


    /// <summary>
    /// ViewSizeCheck must run first, because every layout coroutine started from AllOptionSetting
    /// reads the offsets it sets.
    /// </summary>
    private void Start() {
        ViewSizeCheck();

        StartCoroutine(AllOptionSetting());
    }

    private void Update() {
        // Only Android takes the Escape key, which is the hardware back button there. On other
        // platforms the key does nothing here.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (Singleton<DataBase>.GetInstance.pupUpDelegate != null) {
                    Singleton<DataBase>.GetInstance.pupUpDelegate();
                    // A registered popup handler is called once and then cleared, so one back
                    // press closes one popup. The next press reaches the option bar.
                    Singleton<DataBase>.GetInstance.pupUpDelegate = null;
                } else {
                    OptionBarOn();
                }
            }
        }
    }

    /// <summary>
    /// Picks offsets from the height-to-width ratio, checked against rising thresholds. For
    /// example, 1920x1080 gives 0.5625 and takes the first branch. 1600x1000 gives 0.625 and takes
    /// the second. 1440x1000 gives 0.694 and takes the third. 2048x1536 gives 0.75 and falls to the
    /// last.
    /// </summary>
    void ViewSizeCheck() {
        float viewWidth = Screen.width;
        float viewHeight = Screen.height;
        // The wider the screen relative to its height, the farther the board shifts aside in touch
        // layouts. The first branch gives left and right camera positions of 1.15 and -3.5; the
        // last gives 0 and -2.1.
        if ((viewHeight / viewWidth) < 0.615f) {
            boardLeftPos = 1.15f;
            boardRightPos = -3.5f;
            leftBtnSetPosX = -50;
            rightBtnSetPosX = 50;
            centerBtnSetPosX = 119;
            padBtnPosX = 145;
            padbtnSize = 1.2f;
            fishingManObj.transform.localPosition = new Vector3(4.5f, -0.9f, fishingManObj.transform.localPosition.z);
            basketBoyObj.transform.localPosition = new Vector3(5f, -1.15f, fishingManObj.transform.localPosition.z);


        } else if ((viewHeight / viewWidth) < 0.6566667f) {
            boardLeftPos = 0.65f;
            boardRightPos = -3f;
            leftBtnSetPosX = -50;
            rightBtnSetPosX = 50;
            centerBtnSetPosX = 119;

            padBtnPosX = 125f;
            padbtnSize = 1.2f;


        } else if ((viewHeight / viewWidth) < 0.74f) {
            boardLeftPos = 0.3f;
            boardRightPos = -2.7f;
            leftBtnSetPosX = -80;
            rightBtnSetPosX = 80;
            centerBtnSetPosX = 119;

            padBtnPosX = 118f;
            padbtnSize = 1.1f;


        }
        //아이패드 사이즈
        else {
            boardLeftPos = 0f;
            boardRightPos = -2.1f;
            leftBtnSetPosX = -119;
            rightBtnSetPosX = 119;
            centerBtnSetPosX = 130;

            padBtnPosX = 95f;
            padbtnSize = 1f;
            // Only the tallest ratio hides the airplane, and nothing in this class turns it back
            // on.
            airPlaneObj.SetActive(false);
        }

        // The center position is the same on every screen and is used by all joypad and pen
        // layouts.
        boardCenterPos = -0.5f;

    }

    /// <summary>
    /// Saved options are applied with change false, which shows the stored state without toggling
    /// it and without a click sound. The UI layout coroutine starts in the same frame, so its
    /// opening tweens run while the rest of the setup continues.
    /// </summary>
    IEnumerator AllOptionSetting() {
        BgmModeSetting(false);
        SoundModeSetting(false);
        AutoFillModeSetting(false);
        UIBtnMove = StartCoroutine(StartUIModeSetting());

        // On first run the pad speed defaults to 1, the middle value, which StartPadSpeedChange
        // maps to 0.2.
        if (!PlayerPrefs.HasKey("PadSpeed")) {
            PlayerPrefs.SetInt("PadSpeed", 1);
        }
        StartPadSpeedChange(PlayerPrefs.GetInt("PadSpeed"));

        // Two frames pass before the life display and the control mode are applied.
        yield return null;
        yield return null;

        LifeModeSetting(false);
        // A missing ControlMode key reads as 0, so a new player starts in screen touch mode. The
        // saved mode is passed through unchanged to SelectControllerType.
        ControlModeSetting(false, PlayerPrefs.GetInt("ControlMode"));
        // Set only after the first ControlModeSetting call, so that call skips UIModeSetting and
        // later calls relayout normally.
        gameStart = true;

        Singleton<DataBase>.GetInstance.coinView.NumChage(PlayerPrefs.GetInt("Coin"));

        Singleton<DataBase>.GetInstance.curUiObj = gameObject;

        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_Game);

        // The cancel tip appears 1.5 seconds after setup, once the opening slide-ins of up to 1.5
        // seconds have had time to finish.
        yield return new WaitForSeconds(1.5f);
        FirstTutorialOn();
    }


    /// <summary>
    /// The board starts 10 units below the view, waits 0.5 seconds, then rises to y 0 over 0.7
    /// seconds. Meanwhile the background and each of its direct children tint to 0.8 gray over 2
    /// seconds. Deeper children are not tinted.
    /// </summary>
    IEnumerator BgAniPlay() {
        Color changeColor = new Color(0.8f, 0.8f, 0.8f, 1f);
        gameBoardObj.transform.position = new Vector3(0, -10f, 0);
        yield return new WaitForSeconds(0.5f);
        // Only y is tweened, so the board keeps the x of 0 set just above.
        gameBoardObj.transform.DOMoveY(0f, 0.7f);
        backGroundObj.GetComponent<SpriteRenderer>().DOColor(changeColor, 2);
        for (int a = 0; a < backGroundObj.transform.childCount; a++) {
            backGroundObj.transform.GetChild(a).GetComponent<SpriteRenderer>().DOColor(changeColor, 2);
        }
    }
    /// <summary>
    /// Opening layout for the saved mode pair. Nothing is placed from its old position: each
    /// element is put off screen at once and then tweened in, with the camera jumping straight to
    /// its target.
    /// </summary>
    IEnumerator StartUIModeSetting() {
        // A missing or zero UIMode becomes 1, so a first run uses the right-hand layout and
        // SelectBtnSetMoveStart always finds 1 or 2 afterward.
        if (PlayerPrefs.GetInt("UIMode") == 0) {
            PlayerPrefs.SetInt("UIMode", 1);
        }
        StartCoroutine(BgAniPlay());
        float delayTime = 0.5f;
        float aniPlayTime = 1.5f;
        // Pen mode hides all three sets first, then after 0.5 seconds runs PenModeStart and grows
        // the pen controller from scale 0 to 1 over 1.5 seconds. DOKill drops any earlier tween on
        // that transform so the grow starts cleanly.
        if (PlayerPrefs.GetInt("ControlMode") == 2) {
            penControllerSet.gameObject.SetActive(false);
            selectBtnSet.gameObject.SetActive(false);
            padControllerSet.gameObject.SetActive(false);
            if (GameBoardMove != null) {
                StopCoroutine(GameBoardMove);
                GameBoardMove = null;
            }
            // Passing false makes MapMoveStart place the camera at once, with no stepping.
            GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, false));
            yield return new WaitForSeconds(delayTime);
            if (PenStart != null) {
                StopCoroutine(PenStart);
                PenStart = null;
            }
            PenStart = StartCoroutine(PenModeStart());
            penControllerSet.gameObject.SetActive(true);
            penControllerSet.DOKill();
            penControllerSet.localScale = Vector3.zero;
            penControllerSet.DOScale(new Vector3(1, 1, 1), aniPlayTime);
            yield break;
        } else if (PlayerPrefs.GetInt("UIMode") == 1) {
            uiChangeBtnImg.sprite = rightUISpr;
            // Right layout: the select buttons anchor at 75 percent of the width, the pad anchors
            // at the left edge, and the life panel anchors at the bottom right, starting at y -200
            // below the screen.
            Vector2 anchorPos = new Vector2(0.75f, 0.5f);
            selectBtnSet.anchorMax = anchorPos;
            selectBtnSet.anchorMin = anchorPos;

            Vector2 anchorPos2 = new Vector2(0f, 0.5f);
            padControllerSet.anchorMax = anchorPos2;
            padControllerSet.anchorMin = anchorPos2;

            Vector2 anchorPos3 = new Vector2(1, 0f);
            lifePanel.anchorMax = anchorPos3;
            lifePanel.anchorMin = anchorPos3;
            lifePanel.anchoredPosition = new Vector3(-57, -200f, 0f);
            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                if (GameBoardMove != null) {
                    StopCoroutine(GameBoardMove);
                    GameBoardMove = null;
                }
                // Touch mode pushes the camera to boardLeftPos so the board shifts away from the
                // buttons on the right.
                GameBoardMove = StartCoroutine(MapMoveStart(boardLeftPos, false));
                padDragObj.rectTransform.localScale = Vector3.zero;

                // Starts 800 units to the right of its resting x and slides in after the delay.
                // For example, with rightBtnSetPosX 50 it goes from 850 to 50 over 1.5 seconds,
                // snapping to whole units.
                selectBtnSet.anchoredPosition = new Vector3(rightBtnSetPosX + 800, -100f, 0f);
                checkBtn.anchoredPosition = new Vector3(0f, 0f, 0f);

                // The pad stays parked 800 below the screen because touch mode does not use it.
                padControllerSet.anchoredPosition = new Vector3(rightBtnSetPosX, -800f, 0f);

                Color myColor = new Color(1, 1, 1, 1f);
                selectBtnImg.color = myColor;
                checkBtnImg.color = myColor;
                padDragObj.color = myColor;

                yield return new WaitForSeconds(delayTime);

                selectBtnSet.DOAnchorPosX(rightBtnSetPosX, aniPlayTime, true);
                lifePanel.DOAnchorPosY(30, aniPlayTime);
            }
            ////조이패드 모드
            else {
                if (GameBoardMove != null) {
                    StopCoroutine(GameBoardMove);
                    GameBoardMove = null;
                }
                GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, false));
                padDragObj.rectTransform.localScale = new Vector3(1, 1, 1);

                // Joypad mode uses centerBtnSetPosX and raises the check button to y 50. The pad
                // rises from -800 to -112 and is scaled by padbtnSize for the screen ratio.
                selectBtnSet.anchoredPosition = new Vector3(centerBtnSetPosX + 800, -100f, 0f);
                checkBtn.anchoredPosition = new Vector3(0f, 50f, 0f);

                padControllerSet.anchoredPosition = new Vector3(padBtnPosX, -800f, 0f);
                padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, 1f);
                noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);
                bigJoystick.SetActive(true);

                // In the right joypad layout the pad arrows are dimmed to 0.4 alpha while the
                // select buttons stay opaque.
                padUpBtnImg.color = new Color(1f, 1f, 1f, 0.4f);
                padDownBtnImg.color = new Color(1f, 1f, 1f, 0.4f);
                padRightBtnImg.color = new Color(1f, 1f, 1f, 0.4f);
                padLeftBtnImg.color = new Color(1f, 1f, 1f, 0.4f);

                Color myColor = new Color(1, 1, 1, 1f);
                selectBtnImg.color = myColor;
                checkBtnImg.color = myColor;
                padDragObj.color = myColor;
                yield return new WaitForSeconds(delayTime);

                selectBtnSet.DOAnchorPosX(centerBtnSetPosX, aniPlayTime, true);
                padControllerSet.DOAnchorPosY(-112, aniPlayTime, true);
                lifePanel.DOAnchorPosY(30, aniPlayTime);
            }

        } else if (PlayerPrefs.GetInt("UIMode") == 2) {
            uiChangeBtnImg.sprite = leftUISpr;
            Vector2 anchorPos = new Vector2(0.25f, 0.5f);
            selectBtnSet.anchorMax = anchorPos;
            selectBtnSet.anchorMin = anchorPos;
            Vector2 anchorPos2 = new Vector2(1f, 0.5f);
            padControllerSet.anchorMax = anchorPos2;
            padControllerSet.anchorMin = anchorPos2;
            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                if (GameBoardMove != null) {
                    StopCoroutine(GameBoardMove);
                    GameBoardMove = null;
                }
                // Left layout mirrors the right one: the camera goes to boardRightPos and the
                // buttons slide in from 800 left of leftBtnSetPosX.
                GameBoardMove = StartCoroutine(MapMoveStart(boardRightPos, false));
                padDragObj.rectTransform.localScale = Vector3.zero;

                selectBtnSet.anchoredPosition = new Vector3(leftBtnSetPosX - 800, -100f, 0f);
                checkBtn.anchoredPosition = new Vector3(0f, 0f, 0f);

                padControllerSet.anchoredPosition = new Vector3(leftBtnSetPosX, -800f, 0f);

                Color myColor = new Color(1, 1, 1, 1f);
                selectBtnImg.color = myColor;
                checkBtnImg.color = myColor;
                padDragObj.color = myColor;
                // Anchoring the life panel to the bottom left puts it on the side opposite the
                // pad, at x 57.
                Vector2 anchorPos3 = new Vector2(0f, 0f);
                lifePanel.anchorMax = anchorPos3;
                lifePanel.anchorMin = anchorPos3;

                lifePanel.anchoredPosition = new Vector3(57, -200f, 0f);
                yield return new WaitForSeconds(delayTime);

                selectBtnSet.DOAnchorPosX(leftBtnSetPosX, aniPlayTime, true);
                lifePanel.DOAnchorPosY(30, aniPlayTime);
            }
            ////조이패드 모드
            else {
                if (GameBoardMove != null) {
                    StopCoroutine(GameBoardMove);
                    GameBoardMove = null;
                }
                GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, false));
                padDragObj.rectTransform.localScale = new Vector3(1, 1, 1);

                // In the mirrored joypad layout the x offsets are negated because the anchors sit
                // on the opposite side.
                selectBtnSet.anchoredPosition = new Vector3(-centerBtnSetPosX - 800, -100f, 0f);
                checkBtn.anchoredPosition = new Vector3(0f, 50f, 0f);

                padControllerSet.anchoredPosition = new Vector3(-padBtnPosX, -800f, 0f);
                padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, 1f);
                noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);
                bigJoystick.SetActive(true);

                padUpBtnImg.color = new Color(1f, 1f, 1f, 1f);
                padDownBtnImg.color = new Color(1f, 1f, 1f, 1f);
                padRightBtnImg.color = new Color(1f, 1f, 1f, 1f);
                padLeftBtnImg.color = new Color(1f, 1f, 1f, 1f);

                // In the UIMode 2 joypad layout the select buttons are dimmed to 0.4 alpha while
                // the pad arrows are opaque, the reverse of UIMode 1.
                Color myColor = new Color(1, 1, 1, 0.4f);
                selectBtnImg.color = myColor;
                checkBtnImg.color = myColor;
                padDragObj.color = myColor;
                Vector2 anchorPos3 = new Vector2(1f, 0f);
                lifePanel.anchorMax = anchorPos3;
                lifePanel.anchorMin = anchorPos3;
                lifePanel.anchoredPosition = new Vector3(-57, -200f, 0f);
                yield return new WaitForSeconds(delayTime);

                selectBtnSet.DOAnchorPosX(-centerBtnSetPosX, aniPlayTime, true);
                padControllerSet.DOAnchorPosY(-112, aniPlayTime, true);
                lifePanel.DOAnchorPosY(30, aniPlayTime);
            }


        }
        yield return null;
    }


    //Option
    public void OptionBarOn() {
        // Toggles the option bar. It plays the open or exit Animator state by name and scales the
        // coin panel in or out over 0.3 seconds. The back button and the option button image may
        // be unassigned; each is checked before use.
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        optionOn = !optionOn;
        optionBarBackBoard.SetActive(optionOn);
        if (optionBtnImg != null) {
            if (optionOn) {
                optionBtnImg.sprite = optionOnSpr;
            } else {
                optionBtnImg.sprite = optionOffSpr;
            }
        }
        if (optionOn) {
            coinPanel.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            optionBar.GetComponent<Animator>().Play("OptionBarAni");
            if (backBtn != null) {
                backBtn.GetComponent<Animator>().Play("BackBtnAni");
            }
        } else {
            coinPanel.DOScale(new Vector3(0f, 0f, 0f), 0.3f);
            optionBar.GetComponent<Animator>().Play("OptionBarExitAni");
            if (backBtn != null) {
                backBtn.GetComponent<Animator>().Play("BackBtnExitAni");
            }
        }
    }
    /// <summary>
    /// Closes unconditionally, so calling it while the bar is already closed still plays the exit
    /// animations and the click sound.
    /// </summary>
    public void OptionBarOff() {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        optionOn = false;
        optionBar.GetComponent<Animator>().Play("OptionBarExitAni");
        coinPanel.DOScale(new Vector3(0f, 0f, 0f), 0.3f);
        if (backBtn != null) {
            backBtn.GetComponent<Animator>().Play("BackBtnExitAni");
        }
        optionBarBackBoard.SetActive(false);
        if (optionBtnImg != null) {
            optionBtnImg.sprite = optionOffSpr;
        }
    }

    /// <summary>
    /// With change true the saved BgmMode flips between 0 and 1 before it is applied. A value of 0,
    /// including a missing key, means music on and writes BgmVolume 1. SoundManager then reads the
    /// volume through bgmVolumeSetting.
    /// </summary>
    public void BgmModeSetting(bool change) {
        if (change) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("BgmMode") == 0) {
                PlayerPrefs.SetInt("BgmMode", 1);
            } else {
                PlayerPrefs.SetInt("BgmMode", 0);
            }
        }
        if (PlayerPrefs.GetInt("BgmMode") == 0) {
            bgmBtnImg.sprite = bgmOnSpr;
            PlayerPrefs.SetInt("BgmVolume", 1);
        } else {
            bgmBtnImg.sprite = bgmOffSpr;
            PlayerPrefs.SetInt("BgmVolume", 0);
        }
        Singleton<SoundManager>.GetInstance.bgmVolumeSetting();
    }

    /// <summary>
    /// Same pattern as the music toggle: SoundMode 0 means effects on, mirrored into EftVolume for
    /// eftVolumeSetting.
    /// </summary>
    public void SoundModeSetting(bool change) {
        if (change) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("SoundMode") == 0) {
                PlayerPrefs.SetInt("SoundMode", 1);
            } else {
                PlayerPrefs.SetInt("SoundMode", 0);
            }
        }
        if (PlayerPrefs.GetInt("SoundMode") == 0) {
            soundBtnImg.sprite = soundOnSpr;
            PlayerPrefs.SetInt("EftVolume", 1);
        } else {
            soundBtnImg.sprite = soundOffSpr;
            PlayerPrefs.SetInt("EftVolume", 0);
        }
        Singleton<SoundManager>.GetInstance.eftVolumeSetting();
    }
    /// <summary>
    /// LifeMode 0 shows the life panel, and 1 fades it to transparent black. In both cases
    /// GameManager is told whether to use the HP bar.
    /// </summary>
    public void LifeModeSetting(bool change) {
        if (change) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("LifeMode") == 0) {
                PlayerPrefs.SetInt("LifeMode", 1);
            } else {
                PlayerPrefs.SetInt("LifeMode", 0);
            }
        }
        if (PlayerPrefs.GetInt("LifeMode") == 0) {
            lifeBtnImg.sprite = lifeOnSpr;
            // Every direct child of the life panel must carry an Image, or GetComponent returns
            // null and the tween call fails.
            for (int a = 0; a < LifePanelObj.transform.childCount; a++) {
                LifePanelObj.transform.GetChild(a).GetComponent<Image>().DOColor(Color.white, 1f);
            }
            gameManager.hpBarOnMode(true);
        } else {
            lifeBtnImg.sprite = lifeOffSpr;
            for (int a = 0; a < LifePanelObj.transform.childCount; a++) {
                LifePanelObj.transform.GetChild(a).GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 1f);
            }
            gameManager.hpBarOnMode(false);
        }
    }
    /// <summary>
    /// AutoFillMode 0 turns automatic cross filling on in GameManager, and 1 turns it off.
    /// </summary>
    public void AutoFillModeSetting(bool change) {
        if (change) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("AutoFillMode") == 0) {
                PlayerPrefs.SetInt("AutoFillMode", 1);
            } else {
                PlayerPrefs.SetInt("AutoFillMode", 0);
            }
        }
        if (PlayerPrefs.GetInt("AutoFillMode") == 0) {
            autoFillBtnImg.sprite = autoFillOnSpr;
            gameManager.AutoFillClossMode(true);
        } else {
            autoFillBtnImg.sprite = autoFillOffSpr;
            gameManager.AutoFillClossMode(false);
        }
    }
    /// <summary>
    /// Restarts the side layout coroutine. change true switches sides; false relays out the current
    /// side after a control mode change.
    /// </summary>
    public void UIModeSetting(bool change) {
        if (UIBtnMove != null) {
            StopCoroutine(UIBtnMove);
            UIBtnMove = null;
        }
        UIBtnMove = StartCoroutine(SelectBtnSetMoveStart(change));
    }
    /// <summary>
    /// Button entry point: plays the click sound, then applies the mode with toggle behavior.
    /// </summary>
    public void ControlModeChange(int mode) {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        ControlModeSetting(true, mode);
    }
    /// <summary>
    /// Applies a control mode (0 screen touch, 1 joypad, 2 pen, per the note below). With change
    /// true, choosing the mode that is already saved switches back to 0.
    /// </summary>
    void ControlModeSetting(bool change, int mode) {
        // The drag button always goes back to its off sprite when any mode is applied.
        padDragObj.sprite = padDragOffSpr;
        //모드 선택시
        if (change) {
            // PenModeStart is started only on a switch into pen mode from another mode. Choosing
            // pen while already in pen falls through to mode 0 below instead.
            if (mode == 2 && PlayerPrefs.GetInt("ControlMode") != mode) {
                if (PenStart != null) {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                PenStart = StartCoroutine(PenModeStart());
            }

            // Pressing the active mode turns it off. For example, with joypad saved as 1, pressing
            // joypad saves 0 and sets mode to 0, so GameManager is told about touch mode rather
            // than the button's value.
            if (PlayerPrefs.GetInt("ControlMode") == mode) {
                PlayerPrefs.SetInt("ControlMode", 0); //0=화면터치 1=조이패드 2=펜마우스
                mode = 0;
            } else {
                PlayerPrefs.SetInt("ControlMode", mode);
            }
        }
        //모드 불러오기
        if (PlayerPrefs.GetInt("ControlMode") == 0) {
            controlPadBtnImg.sprite = controlPadOffSpr;
            penPadBtnImg.sprite = penPadOffSpr;
            padSpeedController.GetComponent<RectTransform>().DOScale(0f, 0.3f);
            padDragObj.rectTransform.DOScale(0f, 0.5f);
            // DOKill stops any running pen scale, such as the 1.5 second opening grow, so the
            // shrink to 0 is not overridden.
            penControllerSet.DOKill();
            penControllerSet.DOScale(0f, 0.3f);
            // Returning to touch mode moves the select set back to y -100 and keeps its current x.
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x, -100f), 0.5f, true);
        } else if (PlayerPrefs.GetInt("ControlMode") == 1) {
            controlPadBtnImg.sprite = controlPadOnSpr;
            penPadBtnImg.sprite = penPadOffSpr;
            padSpeedController.GetComponent<RectTransform>().DOScale(1f, 0.3f);
            padDragObj.rectTransform.DOScale(1f, 0.5f);
            penControllerSet.DOKill();
            penControllerSet.DOScale(0f, 0.3f);
        } else {
            penControllerSet.DOScale(1f, 0.3f);
            controlPadBtnImg.sprite = controlPadOffSpr;
            penPadBtnImg.sprite = penPadOnSpr;
        }
        // Pen mode is left out because PenModeStart handles its layout. During startup the opening
        // coroutine already handles layout.
        if ((PlayerPrefs.GetInt("ControlMode") != 2) && (gameStart)) {
            UIModeSetting(false);
        }

        // Receives the local mode, which equals the saved value in every toggle case. With change
        // false it is the caller's argument unchanged.
        gameManager.SelectControllerType(mode);
    }
    //조이패드 피치
    public void PadSpeedChange(int speed) {
        // Speed must be 0, 1 or 2, because it indexes padSpeedBtnSet. The value is saved before
        // the marker moves.
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        PlayerPrefs.SetInt("PadSpeed", speed);
        // Reparenting and resetting the local position and scale centers the marker on the chosen
        // button at its own size.
        speedSelectObj.SetParent(padSpeedBtnSet[speed]);
        speedSelectObj.localPosition = Vector3.zero;
        speedSelectObj.localScale = new Vector3(1f, 1f, 1f);

        // A higher index gives a smaller value: 0 sends 0.3, 1 sends 0.2, 2 sends 0.1. Any other
        // valid index moves the marker but sends nothing to GameManager.
        if (speed == 0) {
            gameManager.PadSpeedControl(0.3f);
        } else if (speed == 1) {
            gameManager.PadSpeedControl(0.2f);
        } else if (speed == 2) {
            gameManager.PadSpeedControl(0.1f);
        }
    }
    /// <summary>
    /// Silent version used at startup: same saving, marker move and speed mapping, but no click
    /// sound.
    /// </summary>
    public void StartPadSpeedChange(int speed) {
        PlayerPrefs.SetInt("PadSpeed", speed);
        speedSelectObj.SetParent(padSpeedBtnSet[speed]);
        speedSelectObj.localPosition = Vector3.zero;
        speedSelectObj.localScale = new Vector3(1f, 1f, 1f);

        if (speed == 0) {
            gameManager.PadSpeedControl(0.3f);
        } else if (speed == 1) {
            gameManager.PadSpeedControl(0.2f);
        } else if (speed == 2) {
            gameManager.PadSpeedControl(0.1f);
        }
    }

    /// <summary>
    /// true highlights the select button and unhighlights the check button; false does the reverse.
    /// </summary>
    public void tileFillImgChange(bool tileFillMode) {
        if (tileFillMode) {
            selectBtnImg.sprite = selectBtnSelectSpr;
            checkBtnImg.sprite = checkBtnUnselectSpr;
        } else {
            selectBtnImg.sprite = selectBtnUnselectSpr;
            checkBtnImg.sprite = checkBtnSelectSpr;
        }
    }
    /// <summary>
    /// Both buttons go to their unselected sprites, so neither appears chosen.
    /// </summary>
    public void PadModeSelect() {
        selectBtnImg.sprite = selectBtnUnselectSpr;
        checkBtnImg.sprite = checkBtnUnselectSpr;
    }

    /// <summary>
    /// Values 0 to 5 update the number sprite; anything else keeps the old number but still plays
    /// the crack animation.
    /// </summary>
    public void LifeAniPlay(int num) {
        if (num >= 0 && num <= 5) {
            lifeNumImg.sprite = lifeNum[num];
        }
        lifeImg.sprite = lifeBrokenAni[0];
        // Stopping the running animation and restarting from frame 0 means rapid hits restart the
        // crack instead of overlapping two sequences.
        if (lifeAni != null) {
            StopCoroutine(lifeAni);
        }
        lifeAni = null;
        lifeAni = StartCoroutine(LifeAniStart());
    }

    /// <summary>
    /// Moves the button sets between sides, or relays out the current side when change is false.
    /// The outgoing layout is first re-established, then slid out over 0.5 seconds. After that the
    /// sets are re-anchored for the new side and slid in, while the camera steps to the new board
    /// position.
    /// </summary>
    IEnumerator SelectBtnSetMoveStart(bool change) {
        if (change) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            // The cycle is 1 to 2 and 2 to 1, and 0 also becomes 1, so after this only 1 or 2 is
            // saved.
            if (PlayerPrefs.GetInt("UIMode") == 2) {
                PlayerPrefs.SetInt("UIMode", 1);
            } else if (PlayerPrefs.GetInt("UIMode") == 0) {
                PlayerPrefs.SetInt("UIMode", 1);
            } else {
                PlayerPrefs.SetInt("UIMode", PlayerPrefs.GetInt("UIMode") + 1);
            }
            // When switching to the right side, this block first puts the sets back in the left
            // layout they are leaving. That is the left anchor, with leftBtnSetPosX or
            // -centerBtnSetPosX, so the slide-out starts from where they sat.
            if (PlayerPrefs.GetInt("UIMode") == 1) {
                Vector2 anchorPos = new Vector2(0.25f, 0.5f);
                selectBtnSet.anchorMax = anchorPos;
                selectBtnSet.anchorMin = anchorPos;
                if (PlayerPrefs.GetInt("ControlMode") == 0) {
                    if (GameBoardMove != null) {
                        StopCoroutine(GameBoardMove);
                        GameBoardMove = null;
                    }
                    // This camera move is stopped again further down before it can continue, and
                    // the move toward the new side replaces it.
                    GameBoardMove = StartCoroutine(MapMoveStart(boardRightPos, true));
                    padDragObj.rectTransform.localScale = Vector3.zero;

                    selectBtnSet.anchoredPosition = new Vector3(leftBtnSetPosX, -100f, 0f);
                    checkBtn.anchoredPosition = new Vector3(0f, 0f, 0f);
                    padControllerSet.anchoredPosition = new Vector3(leftBtnSetPosX, -800f, 0f);
                } else {
                    if (GameBoardMove != null) {
                        StopCoroutine(GameBoardMove);
                        GameBoardMove = null;
                    }
                    GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, true));
                    padDragObj.rectTransform.localScale = new Vector3(1, 1, 1);

                    selectBtnSet.anchoredPosition = new Vector3(-centerBtnSetPosX, -100f, 0f);
                    checkBtn.anchoredPosition = new Vector3(0f, 50f, 0f);

                    padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, padbtnSize);
                    noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);
                    bigJoystick.SetActive(true);
                }
            } else if (PlayerPrefs.GetInt("UIMode") == 2) {
                Vector2 anchorPos = new Vector2(0.75f, 0.5f);
                selectBtnSet.anchorMax = anchorPos;
                selectBtnSet.anchorMin = anchorPos;
                if (PlayerPrefs.GetInt("ControlMode") == 0) {
                    if (GameBoardMove != null) {
                        StopCoroutine(GameBoardMove);
                        GameBoardMove = null;
                    }
                    GameBoardMove = StartCoroutine(MapMoveStart(boardLeftPos, true));
                    padDragObj.rectTransform.localScale = Vector3.zero;

                    selectBtnSet.anchoredPosition = new Vector3(rightBtnSetPosX, -100f, 0f);
                    checkBtn.anchoredPosition = new Vector3(0f, 0f, 0f);

                    padControllerSet.anchoredPosition = new Vector3(rightBtnSetPosX, -800f, 0f);

                    Color myColor = new Color(1, 1, 1, 1f);
                    selectBtnImg.color = myColor;
                    checkBtnImg.color = myColor;
                    padDragObj.color = myColor;
                } else {
                    if (GameBoardMove != null) {
                        StopCoroutine(GameBoardMove);
                        GameBoardMove = null;
                    }
                    GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, true));
                    padDragObj.rectTransform.localScale = new Vector3(1, 1, 1);

                    selectBtnSet.anchoredPosition = new Vector3(centerBtnSetPosX, -100f, 0f);
                    checkBtn.anchoredPosition = new Vector3(0f, 50f, 0f);

                    padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, padbtnSize);
                    noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);

                    bigJoystick.SetActive(true);
                }
            }
        } else {
            //펜모드
            if (PlayerPrefs.GetInt("ControlMode") != 2) {
                if (PenStart != null) {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                // Outside pen mode, any pen transition is cancelled and both sets are reactivated,
                // because PenModeStart deactivates them at its end.
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }
        }
        if (lifePanelMove != null) {
            StopCoroutine(lifePanelMove);
            lifePanelMove = null;
        }

        // Runs alongside the side change, so the life panel drops and rises on its own 0.5 plus
        // 0.5 second schedule.
        lifePanelMove = StartCoroutine(LifeMoveAni());
        //오른쪽 모드
        if (PlayerPrefs.GetInt("UIMode") == 1) {
            // Right side: the select set slides 800 units left off screen from its left-side
            // anchor, and the camera steps toward the new target.
            uiChangeBtnImg.sprite = rightUISpr;
            if (GameBoardMove != null) {
                StopCoroutine(GameBoardMove);
                GameBoardMove = null;
            }
            if (change) {
                selectBtnSet.DOAnchorPosX(selectBtnSet.anchoredPosition.x - 800, 0.5f, true);
            }
            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                GameBoardMove = StartCoroutine(MapMoveStart(boardLeftPos, true));
                checkBtn.DOAnchorPos(new Vector2(0f, 0f), 0.5f, true);
            }
            ////조이패드 모드
            else {
                GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, true));
                checkBtn.DOAnchorPos(new Vector2(0f, 50f), 0.5f, true);
            }
            // The pad drops 800 from wherever it is; in touch mode it may already be parked far
            // below.
            padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800f), 0.5f, true);
            // Waits for the 0.5 second slide-out before the sets are re-anchored, so the anchor
            // jump happens off screen.
            yield return new WaitForSeconds(0.5f);

            float aniPlayTime = 0.5f;
            //펜모드
            if (PlayerPrefs.GetInt("ControlMode") != 2) {
                if (PenStart != null) {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }

            // The right-side anchors are set only after the wait, matching the opening layout for
            // UIMode 1.
            Vector2 anchorPos = new Vector2(0.75f, 0.5f);
            selectBtnSet.anchorMax = anchorPos;
            selectBtnSet.anchorMin = anchorPos;

            Vector2 anchorPos2 = new Vector2(0f, 0.5f);
            padControllerSet.anchorMax = anchorPos2;
            padControllerSet.anchorMin = anchorPos2;
            if (change) {
                // Only a real side switch restarts the slide from 800 off screen. A relayout
                // tweens from the current position.
                selectBtnSet.anchoredPosition = new Vector3(rightBtnSetPosX + 800, -100f, 0f);
            }
            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                // When the slide-in completes, the fade flag is reset and the board bounds from
                // GameManager are checked at once. If the board lies under the buttons, they fade
                // right away.
                selectBtnSet.DOAnchorPosX(rightBtnSetPosX, aniPlayTime, true).OnComplete(() => {
                    fadeOn = false;
                    BtnSetFadeFunc(gameManager.viewMinObj.position.x, gameManager.maxPos.position.x);
                });
                checkBtn.anchoredPosition = new Vector3(0f, 0f, 0f);
                padControllerSet.anchoredPosition = new Vector3(padBtnPosX, -800f, 0f);

                Color changeColor = new Color(1f, 1f, 1f, 1f);
                padUpBtnImg.color = changeColor;
                padDownBtnImg.color = changeColor;
                padRightBtnImg.color = changeColor;
                padLeftBtnImg.color = changeColor;

                selectBtnImg.DOColor(changeColor, 2f);
                checkBtnImg.DOColor(changeColor, 2f);
                padDragObj.DOColor(changeColor, 2f);
            }
            ////조이패드 모드
            else {
                selectBtnSet.DOAnchorPosX(centerBtnSetPosX, aniPlayTime, true);
                checkBtn.anchoredPosition = new Vector3(0f, 50f, 0f);

                // The joypad is placed below the screen at padBtnPosX, rises to -112 over 0.5
                // seconds, and is scaled for the screen ratio.
                padControllerSet.anchoredPosition = new Vector3(padBtnPosX, -800f, 0f);
                padControllerSet.DOAnchorPosY(-112, aniPlayTime, true);
                padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, 1f);
                noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);
                bigJoystick.SetActive(true);

                // Arrows fade to 0.4 and the buttons to full alpha over 2 seconds, so the final
                // look matches the right joypad layout from startup.
                Color changeColor = new Color(1f, 1f, 1f, 0.4f);
                padUpBtnImg.DOColor(changeColor, 2f);
                padDownBtnImg.DOColor(changeColor, 2f);
                padRightBtnImg.DOColor(changeColor, 2f);
                padLeftBtnImg.DOColor(changeColor, 2f);
                changeColor = new Color(1f, 1f, 1f, 1f);
                selectBtnImg.DOColor(changeColor, 2f);
                checkBtnImg.DOColor(changeColor, 2f);
                padDragObj.DOColor(changeColor, 2f);
            }
            //왼쪽 모드
        } else if (PlayerPrefs.GetInt("UIMode") == 2) {
            // Left side mirrors the right one: the slide-out goes 800 to the right, and after the
            // wait the buttons are anchored at 25 percent of the width and the pad at the right
            // edge.
            uiChangeBtnImg.sprite = leftUISpr;
            if (GameBoardMove != null) {
                StopCoroutine(GameBoardMove);
                GameBoardMove = null;
            }
            if (change) {
                // The select set is still on its right-side anchor here, so moving 800 to the
                // right takes it off screen.
                selectBtnSet.DOAnchorPosX(selectBtnSet.anchoredPosition.x + 800, 0.5f, true);
            }

            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                GameBoardMove = StartCoroutine(MapMoveStart(boardRightPos, true));
                checkBtn.DOAnchorPos(new Vector2(0f, 0f), 0.5f, true);
            }
            ////조이패드 모드
            else {
                GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, true));
                checkBtn.DOAnchorPos(new Vector2(0f, 50f), 0.5f, true);
            }
            padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800f), 0.5f, true);
            // Same 0.5 second pause as the right side, so the anchor change stays hidden.
            yield return new WaitForSeconds(0.5f);

            //펜모드
            if (PlayerPrefs.GetInt("ControlMode") != 2) {
                if (PenStart != null) {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }
            float aniPlayTime = 0.5f;
            // The left anchors match those of UIMode 2 in StartUIModeSetting.
            Vector2 anchorPos = new Vector2(0.25f, 0.5f);
            selectBtnSet.anchorMax = anchorPos;
            selectBtnSet.anchorMin = anchorPos;

            Vector2 anchorPos2 = new Vector2(1f, 0.5f);
            padControllerSet.anchorMax = anchorPos2;
            padControllerSet.anchorMin = anchorPos2;
            if (change) {
                selectBtnSet.anchoredPosition = new Vector3(leftBtnSetPosX - 800, -100f, 0f);
            }
            //화면 터치 모드
            if (PlayerPrefs.GetInt("ControlMode") == 0) {
                selectBtnSet.DOAnchorPosX(leftBtnSetPosX, aniPlayTime, true);

                Color changeColor = new Color(1f, 1f, 1f, 1f);
                selectBtnImg.DOColor(changeColor, 2f);
                checkBtnImg.DOColor(changeColor, 2f);
                padDragObj.DOColor(changeColor, 2f);
            }
            ////조이패드 모드
            else {
                selectBtnSet.DOAnchorPosX(-centerBtnSetPosX, aniPlayTime, true);

                padControllerSet.anchoredPosition = new Vector3(-padBtnPosX, -800f, 0f);
                padControllerSet.DOAnchorPosY(-112, aniPlayTime, true);
                padControllerSet.localScale = new Vector3(padbtnSize, padbtnSize, padbtnSize);
                noTouchZone.localScale = new Vector3(1.25f, 1.25f, 1f);
                bigJoystick.SetActive(true);

                Color changeColor = new Color(1f, 1f, 1f, 1f);
                padUpBtnImg.DOColor(changeColor, 2f);
                padDownBtnImg.DOColor(changeColor, 2f);
                padRightBtnImg.DOColor(changeColor, 2f);
                padLeftBtnImg.DOColor(changeColor, 2f);
                changeColor = new Color(1f, 1f, 1f, 0.4f);
                selectBtnImg.DOColor(changeColor, 2f);
                checkBtnImg.DOColor(changeColor, 2f);
                padDragObj.DOColor(changeColor, 2f);

            }
        }
        // In pen mode PenModeStart runs again after the relayout, so the sets slide away and are
        // deactivated whatever the code above placed.
        if (PlayerPrefs.GetInt("ControlMode") == 2) {
            if (PenStart != null) {
                StopCoroutine(PenStart);
                PenStart = null;
            }
            PenStart = StartCoroutine(PenModeStart());
        }

        yield return null;
    }

    /// <summary>
    /// Leaving for pen mode: the pad speed panel shrinks and the camera steps to the center. The
    /// select set slides 800 toward its own screen edge and the pad drops 800. After 0.5 seconds
    /// both are deactivated.
    /// </summary>
    IEnumerator PenModeStart() {
        padSpeedController.GetComponent<RectTransform>().DOScale(0f, 0.3f);
        if (GameBoardMove != null) {
            StopCoroutine(GameBoardMove);
            GameBoardMove = null;
        }
        GameBoardMove = StartCoroutine(MapMoveStart(boardCenterPos, true));
        if (PlayerPrefs.GetInt("UIMode") != 2) {
            // UIMode 2 anchors the buttons on the left, so they leave by moving left. Any other
            // value anchors them on the right, so they move right.
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x + 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        } else {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x - 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        }
        padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800f), 0.5f, true);
        yield return new WaitForSeconds(0.5f);
        // Deactivation comes after the slide, so the sets leave visibly. SelectBtnSetMoveStart
        // turns them back on when pen mode ends.
        padControllerSet.gameObject.SetActive(false);
        selectBtnSet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the camera root along x toward xPos. With change false it jumps there at once;
    /// otherwise it steps 10 world units per second, never past the target, and restarts itself
    /// every frame until it is within 0.1 of the target, then snaps to it.
    /// </summary>
    IEnumerator MapMoveStart(float xPos, bool change) {
        // Instant placement is used by the opening layout, where the camera must already be in
        // place when the first frame shows.
        if (!change) {
            cameraPos.position = new Vector3(xPos, 0f, 0f);
            yield break;
        }
        // A step stops at the target, so at any frame rate the camera ends in this 0.1 dead zone
        // instead of overshooting back and forth around the target.
        if ((xPos - 0.1f < cameraPos.position.x && xPos + 0.1f > cameraPos.position.x)) {
            cameraPos.position = new Vector3(xPos, 0f, 0f);
            yield break;
        }
        if (cameraPos.position.x < xPos) {
            // At 60 frames per second, deltaTime is about 0.0167, so a step is about 0.167 units.
            // Moving from 0 to -3.5 takes about 21 frames, roughly 0.35 seconds. The step speed
            // does not depend on the distance.
            cameraPos.position = new Vector3(Mathf.Min(cameraPos.position.x + Time.deltaTime * 10f, xPos), 0f, 0f);
        } else if (cameraPos.position.x > xPos) {
            cameraPos.position = new Vector3(Mathf.Max(cameraPos.position.x - Time.deltaTime * 10f, xPos), 0f, 0f);
        }
        yield return null;
        // Each frame starts a fresh coroutine and stores it in GameBoardMove, so
        // StopCoroutine(GameBoardMove) always hits the latest link of the chain. Stopping an older
        // handle would not halt the move.
        GameBoardMove = StartCoroutine(MapMoveStart(xPos, change));
    }


    /// <summary>
    /// Moves the life panel to the bottom left only for UIMode 2 when ControlMode is not 1 (the
    /// joypad); otherwise to the bottom right. It drops below the screen, changes anchor, and rises
    /// again, and does nothing if it is already in place at y 30 or more.
    /// </summary>
    IEnumerator LifeMoveAni() {
        // Joypad mode always keeps the life panel at the bottom right, because in the left joypad
        // layout that corner is free. Touch and pen modes follow the side.
        if ((PlayerPrefs.GetInt("ControlMode") != 1) && (PlayerPrefs.GetInt("UIMode") == 2)) {
            // The anchor x is compared exactly with 0 or 1. A panel still rising below y 30 also
            // counts as out of place and is dropped and raised again.
            if (lifePanel.anchorMax.x != 0 || lifePanel.anchoredPosition.y < 30f) {
                lifePanel.DOAnchorPosY(-200, 0.5f);
                yield return new WaitForSeconds(0.5f);
                Vector2 anchorPos3 = new Vector2(0, 0f);
                lifePanel.anchorMax = anchorPos3;
                lifePanel.anchorMin = anchorPos3;
                lifePanel.anchoredPosition = new Vector3(57, -200f, 0f);
                lifePanel.DOAnchorPosY(30, 0.5f, true);
            }
        } else {
            if ((lifePanel.anchorMax.x != 1) || (lifePanel.anchoredPosition.y < 30f)) {
                lifePanel.DOAnchorPosY(-200, 0.5f, true);
                yield return new WaitForSeconds(0.5f);
                Vector2 anchorPos3 = new Vector2(1, 0f);
                lifePanel.anchorMax = anchorPos3;
                lifePanel.anchorMin = anchorPos3;
                lifePanel.anchoredPosition = new Vector3(-57, -200f, 0f);
                lifePanel.DOAnchorPosY(30, 0.5f, true);
            }
        }
    }

    /// <summary>
    /// Total run is 0.9 seconds: frame 1 at 0.2, frame 2 at 0.4, and back to the resting frame 0 at
    /// 0.9.
    /// </summary>
    IEnumerator LifeAniStart() {
        yield return new WaitForSeconds(0.2f);
        lifeImg.sprite = lifeBrokenAni[1];
        yield return new WaitForSeconds(0.2f);
        lifeImg.sprite = lifeBrokenAni[2];
        yield return new WaitForSeconds(0.5f);
        lifeImg.sprite = lifeBrokenAni[0];
    }

    /// <summary>
    /// The selection counter shows only when two or more cells are selected. Its position follows
    /// the pointer in screen touch mode, the given lastPos in joypad mode, and sits 70 units above
    /// the pen in pen mode.
    /// </summary>
    public void SelectNumViewOn(int num, Vector2 lastPos) {
        // A count of 0 or 1 hides the counter. SetActive is called only on a real change of state.
        if (num < 2) {
            if (selectNumViewObj.activeSelf) {
                selectNumViewObj.SetActive(false);
            }
        } else {
            if (!selectNumViewObj.activeSelf) {
                selectNumViewObj.SetActive(true);
            }
            int controlMode = PlayerPrefs.GetInt("ControlMode");
            selectNumText.text = num.ToString();
            Vector3 _selectNumViewPos = Vector3.zero;
            if (controlMode == 0) {
                if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
                    // On Android, iOS and the Windows player the pointer position is used. On any
                    // other platform the position stays at zero and only the offset below applies.
                    _selectNumViewPos = Input.mousePosition;
                } else if (Application.platform == RuntimePlatform.WindowsPlayer) {
                    _selectNumViewPos = Input.mousePosition;
                }
                // The counter sits 150 to the left and 150 above the pointer, so a finger does not
                // cover it.
                _selectNumViewPos += new Vector3(-150f, 150f, 0f);
            } else if (controlMode == 1) {
                // Joypad mode uses the caller's position as given, with no offset.
                _selectNumViewPos = lastPos;
            } else if (controlMode == 2) {
                _selectNumViewPos = penControllerSet.transform.position;
                _selectNumViewPos += new Vector3(0f, 70f, 0f);
            }
            selectNumViewObj.transform.position = _selectNumViewPos;
        }

    }

    /// <summary>
    /// Shows the cancel tip only when FirstStart is 1, then saves 2 so it appears at most once.
    /// </summary>
    private void FirstTutorialOn() {
        if (PlayerPrefs.GetInt("FirstStart") == 1) {
            GameObject cancelTip = Instantiate(cancelTipObj);
            // SetParent keeps the world position, so the local position, size and scale are reset
            // afterward to put the tip at this object's origin.
            cancelTip.transform.SetParent(gameObject.transform);
            cancelTip.transform.localPosition = Vector2.zero;
            cancelTip.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            cancelTip.transform.localScale = new Vector2(1, 1);
            PlayerPrefs.SetInt("FirstStart", 2);
        }
    }
    /// <summary>
    /// Starts the fail sequence as a coroutine so the dimming can finish before the fail panel
    /// appears.
    /// </summary>
    public void FailPanelOn() {
        StartCoroutine(_FailPanelOn());
    }
    IEnumerator _FailPanelOn() {
        // The blocker is activated and its image fades from fully clear to black with alpha 200 of
        // 255 over 1 second.
        noTouchPanel.SetActive(true);
        noTouchPanel.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        noTouchPanel.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 200), 1f);
        //이펙트
        yield return new WaitForSeconds(1f);

        // Passing null to playBGM is how the music is stopped before the fail sound.
        Singleton<SoundManager>.GetInstance.playBGM(null);

        failObj.SetActive(true);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_Fail);
        // Exactly one illustration is shown for the three listed maps; any other map shows none.
        if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.JUNGLE) {
            failJungleIllustObj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.ISLAND) {
            failIslandIllustObj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.SOUTHPOLE) {
            failSouthpoleIllustObj.SetActive(true);
        }

    }
    /// <summary>
    /// Starts the success sequence: panel, slide-outs, picture of the solved image, then the map
    /// animation two seconds later.
    /// </summary>
    public void SuccessPanelOn() {
        StartCoroutine(_SuccessPanelOn());
    }
    IEnumerator _SuccessPanelOn() {

        noTouchPanel.SetActive(true);
        // The achievement is posted at once, before the 1 second effect wait.
        GoogleAchievementsBeginnerSetting();
        //이펙트
        yield return new WaitForSeconds(1f);
        Singleton<SoundManager>.GetInstance.playBGM(null);

        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_Clear);


        noTouchPanel.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 200), 1f);
        SuccessObj.SetActive(true);
        // The board drops 10 units times its x scale, so a larger board still leaves the view.
        gameBoardObj.transform.DOMoveY(-10f * gameManager.gameBoard.transform.localScale.x, 1f);
        if (PlayerPrefs.GetInt("UIMode") != 2) {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x + 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        } else {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x - 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        }
        padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800f), 0.5f, true);
        // The life panel, option button and pen controller are moved or shrunk together, over 0.5
        // seconds, with the button sets.
        LifePanelObj.GetComponent<RectTransform>().DOAnchorPosY(-50f, 0.5f);
        optionBtnImg.gameObject.GetComponent<RectTransform>().DOAnchorPosX(-50f, 0.5f);
        penControllerSet.DOKill();
        penControllerSet.DOScale(new Vector3(0f, 0f, 0f), 0.5f);
        // The solved picture has one pixel per board cell. For example, a 10 by 15 board gives a
        // 10x15 texture.
        Texture2D image = new Texture2D(gameManager.width, gameManager.height);
        image.wrapMode = TextureWrapMode.Clamp;
        // Point filtering keeps each cell a sharp square when the small texture is scaled up.
        image.filterMode = FilterMode.Point;
        Rect rect = new Rect(0, 0, image.width, image.height);
        // Pixels per unit equals the width, so the sprite is one unit wide; a 10x15 image is 1 by
        // 1.5 units. The sprite is made before the pixels are written, and the writes show once
        // Apply uploads them to the same texture.
        clueImage.sprite = Sprite.Create(image, rect, new Vector2(0.5f, 0.5f), image.width);

        // colorSet is read as [x, y]. SetPixel counts rows from the bottom, so row 0 of the array
        // is the bottom of the picture.
        for (int a = 0; a < image.width; a++) {
            for (int b = 0; b < image.height; b++) {
                image.SetPixel(a, b, gameManager.colorSet[a, b]);
                // Cells that are exactly white are made fully transparent. Reading back with
                // GetPixel compares the stored color, so only a precise white match is cleared.
                if (image.GetPixel(a, b) == Color.white) {
                    image.SetPixel(a, b, new Color(0f, 0f, 0f, 0f));
                }
            }
        }
        // Apply uploads all pixel writes at once; before it runs, the sprite still shows the
        // texture's initial contents.
        image.Apply();

        clueText.text = gameManager.imageName;
        if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.JUNGLE) {
            successJungleIllustObj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.ISLAND) {
            successIslandIllustObj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.SOUTHPOLE) {
            successSouthpoleIllustObj.SetActive(true);
        }
        // The map animation and the effect start 2 seconds after the illustration, which is 3
        // seconds after the sequence began.
        yield return new WaitForSeconds(2f);
        if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.JUNGLE) {
            successJungleAniOBj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.ISLAND) {
            successIslandAniOBj.SetActive(true);
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.SOUTHPOLE) {
            successSouthpoleAniObj.SetActive(true);
        }
        successEftObj.SetActive(true);

    }
    /// <summary>
    /// Posts one achievement string per map through the GPGSMng singleton; other maps post nothing.
    /// </summary>
    void GoogleAchievementsBeginnerSetting() {
        if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.JUNGLE) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_JUNGLE"); //보고 놀래기
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.ISLAND) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_ISLAND"); //해적아 나와라
        } else if (Singleton<DataBase>.GetInstance.curMap == DataBase.MAPLIST.SOUTHPOLE) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_SOUTHPOLE"); //너만의 빈 공간
        }
    }
    public void BtnSetFadeFunc(float gameBoardMinXPos, float gameBoardMaxXPos) {
        // btnSetPos gives a screen point, which the main camera turns into a world x so it can be
        // compared with the board's world bounds.
        float btnsetPOS = Camera.main.ScreenToWorldPoint(btnSetPos.position).x;

        // Fades the button images to 0.3 when the board spans the button x strictly. For example,
        // if the board runs from -2 to 3 and the buttons sit at 2.5, they fade. The flag keeps
        // repeated calls from restarting the tween.
        if (!fadeOn && gameBoardMinXPos < btnsetPOS && gameBoardMaxXPos > btnsetPOS) {
            selectBtnImg.DOKill();
            checkBtnImg.DOKill();
            padDragObj.DOKill();
            selectBtnImg.DOFade(0.3f, 0.5f);
            checkBtnImg.DOFade(0.3f, 0.5f);
            padDragObj.DOFade(0.3f, 0.5f);
            // Set right after starting the fade, so the restore branch is the only way back until
            // the flag is cleared.
            fadeOn = true;

        } else if (fadeOn && gameBoardMaxXPos < btnsetPOS) {

            // The buttons come back to full alpha only once the board's right edge is left of
            // them. DOKill stops the earlier fade or any 2 second color tween so it cannot
            // overwrite the restored alpha.
            selectBtnImg.DOKill();
            checkBtnImg.DOKill();
            padDragObj.DOKill();
            selectBtnImg.DOFade(1f, 0.5f);
            checkBtnImg.DOFade(1f, 0.5f);
            padDragObj.DOFade(1f, 0.5f);
            fadeOn = false;
        }
    }

}
