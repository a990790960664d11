/*
 * Runs a scripted eight-step tutorial on a 5×5 tile board. Tiles start white, and holding the
 * pointer over one tweens it back to its authored color and marks it filled. TouchRoutine and the
 * current TutorialNStart coroutine each restart themselves every frame, so the shared tileFillBool
 * flags act as a polled state machine. Each step waits until its required tiles are filled, then
 * swaps in the next step's panel and image set. Step 5 advances only through Tutorial5SkipBtn, and
 * PrevStepBtn rolls back one step by clearing the tiles that step and the one before it set. After
 * step 8 the board slides away and a clear popup appears; GoMainScene then leaves either to Main
 * or to a List scene preloaded in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// One panel per step, switched on together with that step's tutorialNImageSet and switched off
	/// when the step changes.
	/// </summary>
	public GameObject noTouchPanel1;
	public GameObject noTouchPanel2;
	public GameObject noTouchPanel3;
	public GameObject noTouchPanel4;
	public GameObject noTouchPanel5;
	public GameObject noTouchPanel6;
	public GameObject noTouchPanel7;
	public GameObject noTouchPanel8;
	// Step1
	public GameObject tutorial1ImageSet;
	/// <summary>
	/// Hint pointers: PointerStop hides all of them on each new tile fill, and PointerStart shows
	/// them again on every step change.
	/// </summary>
	public GameObject tutorial1Pointer;
	/// <summary>
	/// All entries fade to white when step 1 is completed; PrevStepBtn sets them back to black.
	/// </summary>
	public Text[] tutorial1Text;
	// Step2
	public GameObject tutorial2ImageSet;
	public GameObject tutorial2Pointer;
	public Text tutorial2Text;
	//Step3
	public GameObject tutorial3ImageSet;
	public GameObject tutorial3Pointer;
	public Text tutorial3Text;
	public Text tutorial3Text2;
	// Step4
	public GameObject tutorial4ImageSet;
	public GameObject tutorial4Pointer;
	public Text tutorial4Text;
	// Step5
	public GameObject tutorial5ImageSet;
	// Step6
	public GameObject tutorial6ImageSet;
	public GameObject tutorial6Pointer;
	public Text tutorial6Text;
	// Step7
	public GameObject tutorial7ImageSet;
	public GameObject tutorial7Pointer;
	public Text tutorial7Text;
	public Text tutorial7Text2;
	// Step8
	public GameObject tutorial8ImageSet;
	public Text tutorial8Text;
	public Text tutorial8Text2;

	/// <summary>
	/// tutorialRoutine always holds the active step poller. Every code path that starts another
	/// step poller outside a step's own chain stops it first, so only one chain runs at a time.
	/// </summary>
	Coroutine touchRoutine;
	Coroutine tutorialRoutine;

	/// <summary>
	/// Tiles in row-major order; 25 entries are expected because Start spreads them into the 5×5
	/// arrays by k / 5 and k % 5.
	/// </summary>
	public Image[] tileImageSet = new Image[25];
	/// <summary>
	/// The first index is the column (k % 5) and the second is the row (k / 5), so set entry 7
	/// lands at [2, 1].
	/// </summary>
	public Image[,] tileImageArr = new Image[5, 5];
	/// <summary>
	/// Holds each tile's authored color, captured in Start before the tile is painted white, so a
	/// touch can restore it.
	/// </summary>
	public Color[,] tileColorArr = new Color[5, 5];
	/// <summary>
	/// Set on a tile's first touch, read by the step checks, and cleared by PrevStepBtn.
	/// </summary>
	public bool[,] tileFillBool = new bool[5, 5];

	public GameObject gameBoard;
	public GameObject btnSet;
	public GameObject pauseBtn;
	public GameObject exitBtn;
	public GameObject prevBtn;
	public GameObject clrPupUp;

	/// <summary>
	/// Indexed by step number minus one: entering step 3 shows numSpr[2].
	/// </summary>
	public Sprite[] numSpr = new Sprite[8];
	public Image curNumImg;

	GameObject curStepObj;
	/// <summary>
	/// Stays 0 until Start reaches step 1; PrevStepBtn uses it to choose which rollback to run.
	/// </summary>
	int curStepNum;

	public Text clueText;

	/// <summary>
	/// Created only when Start sees mainTutorialOn false; GoMainScene's else branch activates it.
	/// </summary>
	AsyncOperation listSceneAsyncFunc;

	/// <summary>
	/// Start runs as a coroutine so it can wait for the GPGSMng singleton before using it.
	/// </summary>
	IEnumerator Start ()
	{
		// 반드시 이 스크립트 최상단에 넣어줄 것
		if (GPGSMng.GetInstance == null) {
			// Waits one frame when the singleton is not yet available.
			yield return null;
		}

		// 상단 광고 UI를 끈다
		GPGSMng.GetInstance.AdmobOff ();

		// Begins loading List in the background with activation held. The scene stays unshown
		// until GoMainScene sets allowSceneActivation, so leaving the tutorial does not wait for a
		// fresh load.
		if (!DataBase.GetInstance.mainTutorialOn) {
			listSceneAsyncFunc = SceneManager.LoadSceneAsync ("List");
			listSceneAsyncFunc.allowSceneActivation = false;
		}

		// Clue 뜻을 시스템 언어에 따라서 변경해준다
		if (Application.systemLanguage == SystemLanguage.French) {
			// Any system language not matched below falls back to the English text.
			clueText.text = "talon haut";
		} else if (Application.systemLanguage == SystemLanguage.German) {
			clueText.text = "hoher Absatz";
		} else if (Application.systemLanguage == SystemLanguage.Spanish) {
			clueText.text = "tacón alto";
		} else if (Application.systemLanguage == SystemLanguage.Japanese) {
			clueText.text = "ハイヒール";
		} else if (Application.systemLanguage == SystemLanguage.Korean) {
			clueText.text = "하이힐";
		} else {
			clueText.text = "high heel";
		}

		SoundManager.GetInstance.playBGM (SoundManager.GetInstance.bgm_Game);

		// Example: k = 13 gives y = 2, x = 3, so that tile is stored at [3, 2], the one step 8
		// waits for.
		for (int k = 0; k < tileImageSet.Length; k++) {
			int y = k / 5;
			int x = k % 5;

			tileImageArr [x, y] = tileImageSet [k];
			tileColorArr [x, y] = tileImageSet [k].color;
			tileFillBool [x, y] = false;
			// Painting the tile white hides its real color until TouchRoutine tweens it back from
			// tileColorArr.
			tileImageSet [k].color = new Color(1f, 1f, 1f, 1f);
		}

		// Touch polling starts before step 1, so the board responds as soon as the step is shown.
		touchRoutine = StartCoroutine (TouchRoutine ());

		if (!noTouchPanel1.activeSelf) {
			noTouchPanel1.SetActive (true);
		}
		if (!tutorial1ImageSet.activeSelf) {
			tutorial1ImageSet.SetActive (true);
		}

		curStepNum = 1;
		curStepObj = tutorial1ImageSet;
		tutorialRoutine = StartCoroutine (Tutorial1Start ());
	}

	/// <summary>
	/// Hides all six step pointers. Steps 5 and 8 have none.
	/// </summary>
	void PointerStop ()
	{
		tutorial1Pointer.SetActive (false);
		tutorial2Pointer.SetActive (false);
		tutorial3Pointer.SetActive (false);
		tutorial4Pointer.SetActive (false);
		tutorial6Pointer.SetActive (false);
		tutorial7Pointer.SetActive (false);
	}
	/// <summary>
	/// Turns on all six pointers regardless of which step is current.
	/// </summary>
	void PointerStart ()
	{
		tutorial1Pointer.SetActive (true);
		tutorial2Pointer.SetActive (true);
		tutorial3Pointer.SetActive (true);
		tutorial4Pointer.SetActive (true);
		tutorial6Pointer.SetActive (true);
		tutorial7Pointer.SetActive (true);
	}

	/// <summary>
	/// Each step poller yields one frame, tests its tiles, and either advances or starts a fresh
	/// copy of itself. That fresh copy makes it a once-per-frame check.
	/// </summary>
	IEnumerator Tutorial1Start ()
	{
		yield return null;
		// First index 0 is column 0, so the check needs set entries 0, 5, 10, 15 and 20 (the whole
		// left column).
		if (tileFillBool [0, 0] && tileFillBool [0, 1] && tileFillBool [0, 2] && tileFillBool [0, 3] && tileFillBool [0, 4]) {
			for (int i = 0; i < tutorial1Text.Length; i++) {
				tutorial1Text [i].DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			}
			curStepObj = null;
			// During this wait curStepNum still reads 1, so PrevStepBtn treats the board as step 1
			// until the hand-off below.
			yield return new WaitForSeconds (0.5f);
			curStepNum = 2;
			curStepObj = tutorial2ImageSet;
			curNumImg.sprite = numSpr [1];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel1.activeSelf) {
				noTouchPanel1.SetActive (false);
			}
			if (tutorial1ImageSet.activeSelf) {
				tutorial1ImageSet.SetActive (false);
			}
			if (!noTouchPanel2.activeSelf) {
				noTouchPanel2.SetActive (true);
			}
			if (!tutorial2ImageSet.activeSelf) {
				tutorial2ImageSet.SetActive (true);
			}
			PointerStart ();
			// The success branch hands control to the next step's poller and does not restart this
			// one.
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial2Start ());
		} else {
			// The condition is not met yet, so the same check runs again next frame.
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial1Start ());
		}
	}
	IEnumerator Tutorial2Start ()
	{
		yield return null;
		// Set entries 0 and 1, the first two top-row tiles. [0, 0] is normally already filled by
		// step 1.
		if (tileFillBool [0, 0] && tileFillBool [1, 0]) {
			tutorial2Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.5f);
			curStepNum = 3;
			curStepObj = tutorial3ImageSet;
			curNumImg.sprite = numSpr [2];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel2.activeSelf) {
				noTouchPanel2.SetActive (false);
			}
			if (tutorial2ImageSet.activeSelf) {
				tutorial2ImageSet.SetActive (false);
			}
			if (!noTouchPanel3.activeSelf) {
				noTouchPanel3.SetActive (true);
			}
			if (!tutorial3ImageSet.activeSelf) {
				tutorial3ImageSet.SetActive (true);
			}
			PointerStart ();
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial3Start ());
		} else {
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial2Start ());
		}
	}
	IEnumerator Tutorial3Start ()
	{
		yield return null;
		// Set entries 1, 6 and 7. [1, 0] is carried over from step 2.
		if (tileFillBool [1, 0] && tileFillBool [1, 1] && tileFillBool [2, 1]) {
			tutorial3Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			tutorial3Text2.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.5f);
			curStepNum = 4;
			curStepObj = tutorial4ImageSet;
			curNumImg.sprite = numSpr [3];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel3.activeSelf) {
				noTouchPanel3.SetActive (false);
			}
			if (tutorial3ImageSet.activeSelf) {
				tutorial3ImageSet.SetActive (false);
			}
			if (!noTouchPanel4.activeSelf) {
				noTouchPanel4.SetActive (true);
			}
			if (!tutorial4ImageSet.activeSelf) {
				tutorial4ImageSet.SetActive (true);
			}
			PointerStart ();
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial4Start ());
		} else {
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial3Start ());
		}
	}
	IEnumerator Tutorial4Start ()
	{
		yield return null;
		// Set entries 17, 18 and 19, row 3 from column 2 to 4.
		if (tileFillBool [2, 3] && tileFillBool [3, 3] && tileFillBool [4, 3]) {
			tutorial4Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.5f);
			curStepNum = 5;
			curStepObj = tutorial5ImageSet;
			curNumImg.sprite = numSpr [4];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel4.activeSelf) {
				noTouchPanel4.SetActive (false);
			}
			if (tutorial4ImageSet.activeSelf) {
				tutorial4ImageSet.SetActive (false);
			}
			if (!noTouchPanel5.activeSelf) {
				noTouchPanel5.SetActive (true);
			}
			if (!tutorial5ImageSet.activeSelf) {
				tutorial5ImageSet.SetActive (true);
			}
			PointerStart ();
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial5Start ());
		} else {
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial4Start ());
		}
	}
	/// <summary>
	/// This poller yields once and ends without advancing. Step 5 leaves only through
	/// Tutorial5SkipBtn.
	/// </summary>
	IEnumerator Tutorial5Start ()
	{
		yield return null;
	}
	IEnumerator Tutorial6Start ()
	{
		yield return null;
		// Set entries 7, 12 and 17. Entries 7 and 17 come from steps 3 and 4, so normally only [2,
		// 2] needs a new touch.
		if (tileFillBool [2, 1] && tileFillBool [2, 2] && tileFillBool [2, 3]) {
			tutorial6Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.1f);
			curStepNum = 7;
			curStepObj = tutorial7ImageSet;
			curNumImg.sprite = numSpr [6];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel6.activeSelf) {
				noTouchPanel6.SetActive (false);
			}
			if (tutorial6ImageSet.activeSelf) {
				tutorial6ImageSet.SetActive (false);
			}
			if (!noTouchPanel7.activeSelf) {
				noTouchPanel7.SetActive (true);
			}
			if (!tutorial7ImageSet.activeSelf) {
				tutorial7ImageSet.SetActive (true);
			}
			PointerStart ();
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial7Start ());
		} else {
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial6Start ());
		}
	}
	IEnumerator Tutorial7Start ()
	{
		yield return null;
		// Set entries 23 and 24, the last two tiles of the bottom row.
		if (tileFillBool [3, 4] && tileFillBool [4, 4]) {
			tutorial7Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			tutorial7Text2.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.5f);
			curStepNum = 8;
			curStepObj = tutorial8ImageSet;
			curNumImg.sprite = numSpr [7];
			curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
			if (noTouchPanel7.activeSelf) {
				noTouchPanel7.SetActive (false);
			}
			if (tutorial7ImageSet.activeSelf) {
				tutorial7ImageSet.SetActive (false);
			}
			if (!noTouchPanel8.activeSelf) {
				noTouchPanel8.SetActive (true);
			}
			if (!tutorial8ImageSet.activeSelf) {
				tutorial8ImageSet.SetActive (true);
			}
			PointerStart ();
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial8Start ());
		} else {
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial7Start ());
		}
	}
	IEnumerator Tutorial8Start ()
	{
		yield return null;
		// Only set entry 13 is needed. On success nothing restarts, so step polling ends here.
		if (tileFillBool [3, 2]) {
			tutorial8Text.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			tutorial8Text2.DOColor (new Color (1f, 1f, 1f, 1f), 0.5f);
			curStepObj = null;
			yield return new WaitForSeconds (0.5f);
			if (noTouchPanel8.activeSelf) {
				noTouchPanel8.SetActive (false);
			}
			if (tutorial8ImageSet.activeSelf) {
				tutorial8ImageSet.SetActive (false);
			}
			// 튜토리얼 게임 배경 모두 클리어 
			yield return new WaitForSeconds (0.5f);
			// Each element moves 1000 units off its current local position over 1 s, since
			// SetRelative makes the vectors offsets.
			gameBoard.transform.DOLocalMove (new Vector2 (0, -1000f), 1f).SetRelative ();
			pauseBtn.transform.DOLocalMove (new Vector2 (0, 1000f), 1f).SetRelative ();
			btnSet.transform.DOLocalMove (new Vector2 (1000, 0f), 1f).SetRelative ();
			exitBtn.transform.DOLocalMove (new Vector2 (0, 1000f), 1f).SetRelative ();
			prevBtn.transform.DOLocalMove (new Vector2 (0, -1000f), 1f).SetRelative ();

			// The music stop, popup and clear sound start half way through the 1 s slide.
			yield return new WaitForSeconds (0.5f);

			// 배경 음악 끄고
			SoundManager.GetInstance.playBGM (null);
			// 베어의 클리어 포즈를 보여주고
			clrPupUp.SetActive (true);
			// 클리어 사운드 재생
			SoundManager.GetInstance.playEFT (SoundManager.GetInstance.eft_Game_Clear);
		} else {
			// The tile is not filled yet, so the same check runs again next frame.
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial8Start ());
		}
	}

	/// <summary>
	/// Button handler that moves from step 5 to step 6. It follows the same hand-off sequence as
	/// the pollers but skips the text fade and delay.
	/// </summary>
	public void Tutorial5SkipBtn ()
	{
		curStepNum = 6;
		curStepObj = tutorial6ImageSet;
		curNumImg.sprite = numSpr [5];
		curNumImg.transform.DOPunchScale (new Vector2(0.4f, 0.4f), 0.5f, 3, 1f);
		if (noTouchPanel5.activeSelf) {
			noTouchPanel5.SetActive (false);
		}
		if (tutorial5ImageSet.activeSelf) {
			tutorial5ImageSet.SetActive (false);
		}
		if (!noTouchPanel6.activeSelf) {
			noTouchPanel6.SetActive (true);
		}
		if (!tutorial6ImageSet.activeSelf) {
			tutorial6ImageSet.SetActive (true);
		}
		PointerStart ();
		// Stops the finished step 5 handle (or any other running poller) so a single step chain is
		// left.
		if (tutorialRoutine != null) {
			StopCoroutine (tutorialRoutine);
		}
		tutorialRoutine = null;
		tutorialRoutine = StartCoroutine (Tutorial6Start ());
	}

	/// <summary>
	/// In the true branch, ads are turned back on and Main loads synchronously. Otherwise the flag
	/// is set and the List scene preloaded in Start is activated.
	/// </summary>
	public void GoMainScene ()
	{
		if (DataBase.GetInstance.mainTutorialOn) {
			// 상단 광고 UI를 켜준다
			GPGSMng.GetInstance.AdmobOn ();
			
			SoundManager.GetInstance.playEFT (SoundManager.GetInstance.eft_BtnClick);
			SceneManager.LoadScene ("Main");
		} else {
			// 메인 튜토리얼 초기화
			DataBase.GetInstance.mainTutorialOn = true;
			// Relies on Start having created this load, which happens only when mainTutorialOn was
			// false at that time.
			listSceneAsyncFunc.allowSceneActivation = true;
		}
	}

	/// <summary>
	/// Rolls back one step. It clears the current step's tiles and texts, plus the previous step's,
	/// so the previous step's check must be satisfied again. It then restarts that step's poller
	/// and number image.
	/// </summary>
	public void PrevStepBtn ()
	{
		SoundManager.GetInstance.playEFT (SoundManager.GetInstance.eft_BtnClick);
		// Before Start reaches step 1 there is nothing to undo.
		if (curStepNum == 0) {
			return;
		}
		// On step 1 the image set is switched off and on again, and no tiles are cleared.
		if (curStepNum == 1) {
			noTouchPanel1.SetActive (true);
			tutorial1ImageSet.SetActive (false);
			tutorial1ImageSet.SetActive (true);
			curStepNum = 1;
		} else if (curStepNum == 2) {
			noTouchPanel2.SetActive (false);
			tutorial2ImageSet.SetActive (false);

			// Killing the tween first stops an in-flight white fade from overwriting the black
			// reset.
			tutorial2Text.DOKill ();
			tutorial2Text.color = new Color (0f, 0f, 0f, 1f);

			tileFillBool [0, 0] = false;
			tileImageArr [0, 0].DOKill ();
			tileImageArr [0, 0].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [1, 0] = false;
			tileImageArr [1, 0].DOKill ();
			tileImageArr [1, 0].color = new Color (1f, 1f, 1f, 1f);

			noTouchPanel1.SetActive (true);
			tutorial1ImageSet.SetActive (true);

			for (int a = 0; a < tutorial1Text.Length; a++) {
				tutorial1Text [a].DOKill ();
				tutorial1Text [a].color = new Color (0f, 0f, 0f, 1f);
			}
			tileFillBool [0, 0] = false;
			tileImageArr [0, 0].DOKill ();
			tileImageArr [0, 0].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [0, 1] = false;
			tileImageArr [0, 1].DOKill ();
			tileImageArr [0, 1].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [0, 2] = false;
			tileImageArr [0, 2].DOKill ();
			tileImageArr [0, 2].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [0, 3] = false;
			tileImageArr [0, 3].DOKill ();
			tileImageArr [0, 3].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [0, 4] = false;
			tileImageArr [0, 4].DOKill ();
			tileImageArr [0, 4].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 1;
			PointerStart ();
			// Stopping here also cancels a poller sitting in its 0.5 s hand-off wait, so a pending
			// advance cannot fire after the rollback.
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial1Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [0];
		} else if (curStepNum == 3) {
			// [0, 0] is left filled, so the restarted step 2 check needs only [1, 0] again.
			noTouchPanel3.SetActive (false);
			tutorial3ImageSet.SetActive (false);

			tutorial3Text.DOKill ();
			tutorial3Text.color = new Color (0f, 0f, 0f, 1f);
			tutorial3Text2.DOKill ();
			tutorial3Text2.color = new Color (0f, 0f, 0f, 1f);

			tileFillBool [1, 1] = false;
			tileImageArr [1, 1].DOKill ();
			tileImageArr [1, 1].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [2, 1] = false;
			tileImageArr [2, 1].DOKill ();
			tileImageArr [2, 1].color = new Color (1f, 1f, 1f, 1f);

			noTouchPanel2.SetActive (true);
			tutorial2ImageSet.SetActive (true);

			tutorial2Text.DOKill ();
			tutorial2Text.color = new Color (0f, 0f, 0f, 1f);
			tileFillBool [1, 0] = false;
			tileImageArr [1, 0].DOKill ();
			tileImageArr [1, 0].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 2;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial2Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [1];
		} else if (curStepNum == 4) {
			// [1, 0] is left filled, so the restarted step 3 check needs [1, 1] and [2, 1] again.
			noTouchPanel4.SetActive (false);
			tutorial4ImageSet.SetActive (false);
			
			tutorial4Text.DOKill ();
			tutorial4Text.color = new Color (0f, 0f, 0f, 1f);

			tileFillBool [2, 3] = false;
			tileImageArr [2, 3].DOKill ();
			tileImageArr [2, 3].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [3, 3] = false;
			tileImageArr [3, 3].DOKill ();
			tileImageArr [3, 3].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [4, 3] = false;
			tileImageArr [4, 3].DOKill ();
			tileImageArr [4, 3].color = new Color (1f, 1f, 1f, 1f);
			
			noTouchPanel3.SetActive (true);
			tutorial3ImageSet.SetActive (true);
			
			tutorial3Text.DOKill ();
			tutorial3Text.color = new Color (0f, 0f, 0f, 1f);
			tutorial3Text2.DOKill ();
			tutorial3Text2.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [1, 1] = false;
			tileImageArr [1, 1].DOKill ();
			tileImageArr [1, 1].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [2, 1] = false;
			tileImageArr [2, 1].DOKill ();
			tileImageArr [2, 1].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 3;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial3Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [2];
		} else if (curStepNum == 5) {
			// Step 5 sets no tiles, so only step 4's row is cleared.
			noTouchPanel5.SetActive (false);
			tutorial5ImageSet.SetActive (false);

			noTouchPanel4.SetActive (true);
			tutorial4ImageSet.SetActive (true);

			tutorial4Text.DOKill ();
			tutorial4Text.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [2, 3] = false;
			tileImageArr [2, 3].DOKill ();
			tileImageArr [2, 3].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [3, 3] = false;
			tileImageArr [3, 3].DOKill ();
			tileImageArr [3, 3].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [4, 3] = false;
			tileImageArr [4, 3].DOKill ();
			tileImageArr [4, 3].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 4;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial4Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [3];
		} else if (curStepNum == 6) {
			// Only [2, 2] is cleared; [2, 1] and [2, 3] belong to steps 3 and 4 and stay filled.
			noTouchPanel6.SetActive (false);
			tutorial6ImageSet.SetActive (false);
			
			tutorial6Text.DOKill ();
			tutorial6Text.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [2, 2] = false;
			tileImageArr [2, 2].DOKill ();
			tileImageArr [2, 2].color = new Color (1f, 1f, 1f, 1f);
			
			noTouchPanel5.SetActive (true);
			tutorial5ImageSet.SetActive (true);
			
			curStepNum = 5;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			// This poller ends after one frame, so step 5 again waits for the skip button.
			tutorialRoutine = StartCoroutine (Tutorial5Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [4];
		} else if (curStepNum == 7) {
			// [2, 2] is cleared as well, so the restarted step 6 check needs that single tile
			// again.
			noTouchPanel7.SetActive (false);
			tutorial7ImageSet.SetActive (false);
			
			tutorial7Text.DOKill ();
			tutorial7Text.color = new Color (0f, 0f, 0f, 1f);
			tutorial7Text2.DOKill ();
			tutorial7Text2.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [3, 4] = false;
			tileImageArr [3, 4].DOKill ();
			tileImageArr [3, 4].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [4, 4] = false;
			tileImageArr [4, 4].DOKill ();
			tileImageArr [4, 4].color = new Color (1f, 1f, 1f, 1f);
			
			noTouchPanel6.SetActive (true);
			tutorial6ImageSet.SetActive (true);
			
			tutorial6Text.DOKill ();
			tutorial6Text.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [2, 2] = false;
			tileImageArr [2, 2].DOKill ();
			tileImageArr [2, 2].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 6;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial6Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [5];
		} else if (curStepNum == 8) {
			// Clears [3, 2] and step 7's two tiles, then replays step 7.
			noTouchPanel8.SetActive (false);
			tutorial8ImageSet.SetActive (false);
			
			tutorial8Text.DOKill ();
			tutorial8Text.color = new Color (0f, 0f, 0f, 1f);
			tutorial8Text2.DOKill ();
			tutorial8Text2.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [3, 2] = false;
			tileImageArr [3, 2].DOKill ();
			tileImageArr [3, 2].color = new Color (1f, 1f, 1f, 1f);
			
			noTouchPanel7.SetActive (true);
			tutorial7ImageSet.SetActive (true);
			
			tutorial7Text.DOKill ();
			tutorial7Text.color = new Color (0f, 0f, 0f, 1f);
			tutorial7Text2.DOKill ();
			tutorial7Text2.color = new Color (0f, 0f, 0f, 1f);
			
			tileFillBool [3, 4] = false;
			tileImageArr [3, 4].DOKill ();
			tileImageArr [3, 4].color = new Color (1f, 1f, 1f, 1f);
			tileFillBool [4, 4] = false;
			tileImageArr [4, 4].DOKill ();
			tileImageArr [4, 4].color = new Color (1f, 1f, 1f, 1f);
			
			curStepNum = 7;
			PointerStart ();
			if (tutorialRoutine != null) {
				StopCoroutine (tutorialRoutine);
			}
			tutorialRoutine = null;
			tutorialRoutine = StartCoroutine (Tutorial7Start ());
			curNumImg.DOKill ();
			curNumImg.transform.localScale = new Vector2 (1f, 1f);
			curNumImg.sprite = numSpr [6];
		}
	}

    /// <summary>
    /// Polls input once per frame by restarting itself after each pass.
    /// </summary>
    IEnumerator TouchRoutine()
    {
        // Uses the held button, not a single press, so dragging across the board fills every tile
        // passed over.
        if (Input.GetMouseButton(0)) {
            // 현재 마우스 위치에 대한 터치 이벤트 생성
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = Input.mousePosition;

            // GraphicRaycaster와 PhysicsRaycaster 모두 사용
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            // RaycastAll sorts its results, and only the top hit is examined. That hit must be on
            // layer 8 to count as a tile.
            EventSystem.current.RaycastAll(pointer, raycastResults);

            if (raycastResults.Count > 0) {
                // Sprite에 있으면 불이 켜지게 해주기
                if (raycastResults[0].gameObject.layer == 8) {
					// Scans all 25 cells for the image whose transform was hit.
					for (int i = 0; i < tileImageSet.Length; i++) {
						int y = i / 5;
						int x = i % 5;
						if (raycastResults[0].gameObject.transform == tileImageArr[y, x].transform) {
							// Only a first fill reacts: pointers hide, the color tween runs, and
							// the touch sound plays once per tile.
							if (!tileFillBool[y, x]) {
								PointerStop();
								tileFillBool[y, x] = true;
								tileImageArr[y, x].DOColor(tileColorArr[y, x], 0.3f);
								SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_Game_TileTouch1);
							}
						}
					}
                }
            }
        }
		// On Android the back key leaves the tutorial the same way the exit path does.
		if(Application.platform == RuntimePlatform.Android){
			if (Input.GetKeyDown(KeyCode.Escape))
            {
			// 어플 상에서의 ESC키와 기존의 있던 뒤로가기 기능이 충돌이 나지 않도록 해준다
			GoMainScene();
            }
		}
		// Waiting one frame before restarting makes this a once-per-frame loop rather than an
		// immediate recursion.
		yield return null;
		touchRoutine = null;
        touchRoutine = StartCoroutine(TouchRoutine());
    }
}
