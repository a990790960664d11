using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
/// <summary>
/// A Snap scroll rect takes a horizontal or vertical content holder and allows forced pagination
///
/// against a single screen
///
/// This pagination will lock to each screen, but while dragging you are able to swipe past screens causing
///
/// an artificial paging of much more than one page.
///
/// Grab and attach to your scroll content holder GO for it to work, it will grab child GO's and use them for the
///
/// pages
/// </summary>
namespace UnityEngine.UI.Extensions {
    /// <summary>
    /// Snaps the content of a horizontal ScrollRect to whole pages. Every child of the content is
    /// one page, laid out in a single row PageStep apart.
    /// </summary>
    [RequireComponent (typeof (ScrollRect))]
    public class ScrollViewOption : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
        private Transform _screensContainer;
        private bool _fastSwipeTimer = false;
        private int _fastSwipeCounter = 0;
        private int _screens = 1;
        private List<Vector3> _positions;
        private ScrollRect _scroll_rect;
        private Vector3 _lerp_target;
        private bool _lerp = false;
        /// <summary>
        /// Counted in Update frames, not seconds: a drag ending within 30 frames of its start can
        /// be a fast swipe, about half a second at 60 fps.
        /// </summary>
        private int _fastSwipeTarget = 30;
        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination;

        [Tooltip("Button to go to the next page. (optional)")]
        public GameObject NextButton;

        [Tooltip("Button to go to the previous page. (optional)")]
        public GameObject PrevButton;

        [SerializeField]
        [Tooltip("The currently active page")]
        private int _currentScreen;

        [Tooltip("The screen / page to start the control on")]
        public int StartingScreen;

        [Tooltip("The distance between two pages, by default 3 times the height of the control")]
        public int PageStep;

        [Tooltip("Transition speed between pages. (optional)")]
        public float transitionSpeed = 7.5f;// Speed between transitions when clicking next/prev button

        public bool UseFastSwipe = true;
        public int FastSwipeThreshold = 100; // if the swipe was longer than this threshold - it will be considered
                                             // as a fast swipe, will be used when UseFastSwipe is checked as true
        private bool _startDrag = true;

        private Vector3 _startPosition = new Vector3();
        private bool fastSwipe = false; //to determine if a fast swipe was performed
        /// <summary>
        /// Returns the current screen that the control is showing
        /// </summary>
        public int CurrentPage {
            get { return _currentScreen; }
        }

        void OnEnable()
        {
            // StartingScreen is 1-based, so a nonzero bigMapZoneNum opens on the second page
            // (index 1) and zero opens on the first.
            if(Singleton<DataBase>.GetInstance.bigMapZoneNum!=0)
            {
                StartingScreen = 2;
            }
            else
            {
                StartingScreen = 1;
            }
            _currentScreen = StartingScreen - 1;
            _scroll_rect = gameObject.GetComponent<ScrollRect>();
            // Page 0 is the left end. Other pages are positioned in Start on the first enable,
            // after DistributePages has built the page list, and here on a later enable.
            if (_currentScreen == 0)
            {
                _scroll_rect.horizontalNormalizedPosition = 0.0f;
            }
            else
            {
                _scroll_rect.horizontalNormalizedPosition = _currentScreen / Mathf.Max(1f, _screens - 1);
            }
            ChangeBulletsInfo(_currentScreen);
        }
        void Start() {
            // This repeats the OnEnable rule because Start runs after the first OnEnable, and the
            // starting page must be known before pages are distributed.
            if (Singleton<DataBase>.GetInstance.bigMapZoneNum != 0)
            {
                StartingScreen = 2;
            }
            else
            {
                StartingScreen = 1;
            }
            _scroll_rect = gameObject.GetComponent<ScrollRect>();
            if (_scroll_rect.horizontalScrollbar || _scroll_rect.verticalScrollbar) {
                Debug.LogWarning ("Warning, using scrollbors with the Scroll Snap controls is not advised as it causes unpredictable results");
            }
            _screensContainer = _scroll_rect.content;
            // The cast truncates the width before multiplying, so a 720-wide control gives a step
            // of 2160.
            if (PageStep == 0) {
                PageStep = (int) _scroll_rect.GetComponent<RectTransform>().rect.width * 3;
            }
            // Must run before the normalized position is set, because it fills _screens and
            // _positions and leaves the content moved to the last page.
            DistributePages (); // rearrange pages to fit in one line
            _lerp = false;

            _currentScreen = StartingScreen - 1;
            // The page index maps onto 0..1: with 3 pages, page 1 becomes 0.5 and page 2 becomes
            // 1. A single page stays at 0.
            _scroll_rect.horizontalNormalizedPosition = 1 * (_currentScreen / Mathf.Max(1f, _screens - 1)); // go to desired starting page
            ChangeBulletsInfo (_currentScreen);
            // if the previous or next button was assigned in the editor - add the needed listeners
            if (NextButton)
            {
                NextButton.GetComponent<Button>().onClick.AddListener(() => { NextScreen(); });
            }
            if (PrevButton)
                PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });
        }
        void Update() {
            if (_lerp)
            {
                // The factor is a fraction of the remaining distance, so the approach slows down:
                // at 7.5 and 60 fps each frame covers 12.5% of the gap.
                _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
                if (Vector3.Distance (_screensContainer.localPosition, _lerp_target) < 0.005f) {
                    _lerp = false;
                }
                // The bullets switch once within 5 units, before the lerp ends. CurrentScreen also
                // rewrites _currentScreen from the nearest page here.
                if (Vector3.Distance (_screensContainer.localPosition, _lerp_target) < 5f) {

                    ChangeBulletsInfo (CurrentScreen ());
                }
            }

            // Counts frames from OnBeginDrag until OnEndDrag stops the timer.
            if (_fastSwipeTimer) {
                _fastSwipeCounter++;
            }

            // Only Next shows on the first page and only Prev on any other page, when both are
            // assigned. The activeSelf checks make SetActive run only when the state changes.
            if (!NextButton || !PrevButton)
            {
                return;
            }
            if (_currentScreen == 0 && PrevButton.activeSelf)
            {
                NextButton.SetActive(true);
                PrevButton.SetActive(false);
            }
            else if (_currentScreen != 0 && NextButton.activeSelf)
            {
                NextButton.SetActive(false);
                PrevButton.SetActive(true);
            }
        }
        /// <summary>
        /// Go to the next screen, if it exists
        /// </summary>
        public void NextScreen()
        {
            // 클릭시만 
            if (_currentScreen < _screens - 1)
            {
                PlayerPrefs.SetInt("BigMapBtnClick", 1);
                // _currentScreen is incremented before the target is read so that the target is
                // the new page.
                _currentScreen++;
                _lerp = true;
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_PageMove);
                _lerp_target = _positions[_currentScreen];
                ChangeBulletsInfo(_currentScreen);
            }
        }
        /// <summary>
        /// Go to the previous screen, if it exists
        /// </summary>
        public void PreviousScreen() {
            // 클릭시만 
            if (_currentScreen > 0) {
                _currentScreen--;
                _lerp = true;
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_PageMove);
                _lerp_target = _positions[_currentScreen];
                ChangeBulletsInfo(_currentScreen);

            }
        }
        // 토글 전용 
        public void GoToScreen(int screenIndex) {
            // Out-of-range indexes are ignored. _currentScreen is not set here; Update derives it
            // once the content is within 5 units of the target.
            if (screenIndex < _screens && screenIndex >= 0) {
                _lerp = true;
                PlayerPrefs.SetInt("BigMapBtnClick", 1);
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_PageMove);
                _lerp_target = _positions[screenIndex];
                ChangeBulletsInfo(screenIndex);
            }
        }

        /// <summary>
        /// Go to the next if, if it exists, internal use only
        /// </summary>
        private void NextScreenCommand() {
            // Used after a fast swipe. _currentScreen stays unchanged until Update reads the page
            // back from the content position.
            if (_currentScreen < _screens - 1) {
                _lerp = true;
                PlayerPrefs.SetInt("BigMapBtnClick", 1);
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_PageMove);
                _lerp_target = _positions[_currentScreen + 1];
                ChangeBulletsInfo(_currentScreen + 1);

            }
        }
        /// <summary>
        /// Go to the previous screen, if it exists, internal use only
        /// </summary>
        private void PrevScreenCommand() {
            if (_currentScreen > 0) {
                _lerp = true;
                PlayerPrefs.SetInt("BigMapBtnClick", 1);
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_PageMove);
                _lerp_target = _positions[_currentScreen - 1];
                ChangeBulletsInfo(_currentScreen - 1);

            }
        }

        /// <summary>
        /// Returns Vector3.zero when there are no positions. On equal distances the earlier page
        /// wins.
        /// </summary>
        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions) {
            Vector3 closest = Vector3.zero;
            float distance = Mathf.Infinity;

            foreach (Vector3 position in _positions) {
                if (Vector3.Distance (start, position) < distance) {
                    distance = Vector3.Distance (start, position);
                    closest = position;
                }
            }

            return closest;
        }
        /// <summary>
        /// Will return the index of the page nearest to the current screen container position
        /// </summary>
        /// <returns></returns>
        public int CurrentScreen() {

            // This also writes _currentScreen as a side effect of the lookup.
            Vector3 closest = FindClosestFrom (_screensContainer.localPosition, _positions);
            return _currentScreen = GetPageforPosition (closest);
        }
        /// <summary>
        /// Handles any graphical representation of the currently selected page
        /// </summary>
        /// <param name="currentScreen"></param>
        private void ChangeBulletsInfo(int currentScreen) {
            // Toggles are matched by child order. An index with no matching child turns all of
            // them off.
            if (Pagination) {
                for (int i = 0; i < Pagination.transform.childCount; i++) {
                    Pagination.transform.GetChild (i).GetComponent<Toggle>().isOn = (currentScreen == i) ? true : false;
                }
            }
        }

        /// <summary>
        /// rearrange pages to fit in one line, can be used to change pages too in the run time
        /// </summary>
        private void DistributePages() { 
            int offset = 0;
            int dimension = 0;
            var sizeDelta = this.gameObject.GetComponent<RectTransform>().sizeDelta;
            int newPosition = 0;
            // iterating through screen container transform and changing its size in order
            // to stretch it to create place for the container screens
            int i = 0;
            foreach (Transform children in _screensContainer.transform) {
                var childRectTransform = children.gameObject.GetComponent<RectTransform> ();

                // offset is 0, so pages sit at 0, PageStep, 2*PageStep; with a step of 2160 and 3
                // pages that is 0, 2160, 4320.
                newPosition = offset + i * PageStep;

                // Every page gets this control's sizeDelta, so one page fills the view.
                childRectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y);
                childRectTransform.anchoredPosition = new Vector2(newPosition, 0);

                i++;
            }

            // The content's right edge is set at the last page's position, e.g. 4320 for 3 pages.
            dimension = newPosition + offset * -1;
            _screensContainer.GetComponent<RectTransform> ().offsetMax = new Vector2 (dimension, 0);
            _screens = _screensContainer.childCount;
            // initialize positions
            _positions = new List<Vector3>();
            if (_screens > 0) {
                // Snap positions are captured by driving the ScrollRect to each stop and reading
                // the content position. This leaves the content at the last page, so callers
                // reposition afterwards. With no children, _positions stays empty.
                for (float i_Normalized = 0; i_Normalized < _screens; i_Normalized++) {
                    _scroll_rect.horizontalNormalizedPosition = i_Normalized / Mathf.Max(1f, _screens - 1);
                    _positions.Add (_screensContainer.localPosition);
                }
            }
        }
        /// <summary>
        /// Get the closest position from the _positions list to the _screenContainer current position
        /// </summary>
        /// <returns></returns>
        private int GetPageforPosition(Vector3 pos) {
            for (int i = 0; i < _positions.Count; i++) {
                if (_positions [i] == pos) {
                    return i;
                }
            }

            return 0;
        }
        /// <summary>
        /// Make sure we get no invalid values when configuring the control
        /// </summary>
        private void OnValidate() {
            // Editor-only clamp of StartingScreen to 1..child count; with no children it ends at
            // 1. OnEnable and Start overwrite the value at runtime anyway.
            int contentTransformCount = gameObject.GetComponent<ScrollRect>().content.transform.childCount;
            if (StartingScreen > contentTransformCount) {
                StartingScreen = contentTransformCount;
            }
            if (StartingScreen < 1) {
                StartingScreen = 1;
            }
        }
        public void AddChild(GameObject GO) {
            // The view is reset to the first page before reparenting, then returned to
            // _currentScreen once the page list is rebuilt.
            _scroll_rect.horizontalNormalizedPosition = 0.0f;
            GO.transform.SetParent (_screensContainer);
            DistributePages ();

            // Move to current page
            _scroll_rect.horizontalNormalizedPosition = 1 * (_currentScreen / Mathf.Max(1f, _screens - 1)); // go to current page
        }
        public void RemoveChild(int index, out GameObject ChildRemoved) {
            ChildRemoved = null;
            // ChildRemoved stays null when no child sits at index.
            if (index < 0 || index > _screensContainer.childCount) {
                return;
            }
            // Goto first page
            _scroll_rect.horizontalNormalizedPosition = 0.0f;
            Transform s = _screensContainer.transform;
            int i = 0;
            foreach (Transform children in s) {
                if (i == index) {
                    // The page is detached to the scene root, not destroyed; the caller receives
                    // it through ChildRemoved.
                    children.SetParent (null);
                    ChildRemoved = children.gameObject;
                    break;
                }
                i++;
            }
            DistributePages ();
            // Keeps the current page within range when the last page was the one removed.
            if (_currentScreen > _screens - 1) {
                _currentScreen = _screens - 1;
            }
            // Move to current page
            _scroll_rect.horizontalNormalizedPosition = 1 * (_currentScreen / Mathf.Max(1f, _screens - 1)); // go to current page
        }

        /// <summary>
        /// The start position and the frame counter are the baseline for the fast-swipe test in
        /// OnEndDrag.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData) {
            _startPosition = _screensContainer.localPosition;
            _fastSwipeCounter = 0;
            _fastSwipeTimer = true;

            _currentScreen = CurrentScreen ();

        }

        public void OnEndDrag(PointerEventData eventData) {
            // Re-arms OnDrag so that the next drag's first frame calls OnBeginDrag again.
            _startDrag = true;

            //if UseFastSwipe is enabled, and the if fast swipe has occured within swip treshhold - go to next or previous screen obviously (if there is one)
            //else, return to the closest page

            // horizontal movement swipe - move to next or to the prev screen
            if (_scroll_rect.horizontal) {
                if (UseFastSwipe) {
                    fastSwipe = false;
                    _fastSwipeTimer = false;
                    // A fast swipe must end within 30 frames and move more than FastSwipeThreshold
                    // units, e.g. 150 units in 20 frames with a threshold of 100.
                    if (_fastSwipeCounter <= _fastSwipeTarget) {
                        if (Math.Abs (_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold) {
                            fastSwipe = true;
                        }
                    }

                    if (fastSwipe) {
                        // A positive difference means the content moved left, which reveals the
                        // next page.
                        if (_startPosition.x - _screensContainer.localPosition.x > 0) {
                            NextScreenCommand ();

                        } else {
                            PrevScreenCommand ();
                        }
                    } else {
                        _lerp = true;
                        _lerp_target = FindClosestFrom (_screensContainer.localPosition, _positions);
                        _currentScreen = GetPageforPosition (_lerp_target);
                    }
                } else {
                    _lerp = true;
                    _lerp_target = FindClosestFrom (_screensContainer.localPosition, _positions);
                    _currentScreen = GetPageforPosition (_lerp_target);
                }
            }
        }

        public void OnDrag(PointerEventData eventData) {
            // Any running snap is stopped so the finger alone moves the content.
            _lerp = false;
            if (_startDrag) {
                OnBeginDrag (eventData);
                _startDrag = false;
            }
        }
    }
}
