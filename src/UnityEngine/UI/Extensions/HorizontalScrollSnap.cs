/*
 * Turns a horizontal ScrollRect into a paged scroller that snaps its content to one page at a
 * time. Start lays the content's children out PageStep apart with DistributePages, records the
 * content position for each page, and opens on the one-based page stored in PlayerPrefs under
 * "curList". A short drag that travels far enough steps one page; any other drag makes Update lerp
 * the content to the nearest recorded position. As the content nears its target, Update reports
 * the page to MainManager.changeMapImg and refreshes the pagination toggles and Prev/Next buttons;
 * NextScreen, PreviousScreen and GoToScreen start the same lerp.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
	[RequireComponent (typeof(ScrollRect))]
	public class HorizontalScrollSnap : MonoBehaviour, IEventSystemHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
		public GameObject Pagination;
		[Tooltip("Button to go to the next page. (optional)")]
		public GameObject NextButton;
		[Tooltip("Button to go to the previous page. (optional)")]
		public GameObject PrevButton;

		[Tooltip("Transition speed between pages. (optional)")]
		public float transitionSpeed = 7.5f;

        [SerializeField]
        [Tooltip("The currently active page")]
		private int _currentScreen;

		[Tooltip("The screen / page to start the control on")]
		public int StartingScreen;

		[Tooltip("The distance between two pages, by default 3 times the height of the control")]
		public int PageStep;

		private Transform _screensContainer;

		private bool fastSwipe = false; //to determine if a fast swipe was performed

        public MainManager mainManager;

        //Fast Swipes ... Swipes that last shorter than FastSwipeThreshold are considered fast and will move the control to the next/previous snap point
        public bool UseFastSwipe = true;
		/// <summary>
		/// Minimum drag distance, in content units, for a quick drag to count as a fast swipe.
		/// </summary>
		public int FastSwipeThreshold = 100;
	
		public int CurrentPage
		{
			get { return _currentScreen; }
		}	

		private int _screens = 1;

		/// <summary>
		/// A drag counts as quick when it lasts at most this many frames, counted in Update.
		/// </summary>
		private int _fastSwipeTarget = 30;
		private bool _fastSwipeTimer = false;
		private int _fastSwipeCounter = 0;

		/// <summary>
		/// Content localPosition for each page, in page order; filled by DistributePages and
		/// matched by GetPageforPosition.
		/// </summary>
		private List<Vector3> _positions;

		private ScrollRect _scroll_rect;
		private Vector3 _lerp_target;
		private bool _lerp;

		/// <summary>
		/// True until the first OnDrag of a gesture, which then calls OnBeginDrag; OnEndDrag sets
		/// it back.
		/// </summary>
		private bool _startDrag = true;
		private Vector3 _startPosition = new Vector3 ();

        void Start()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, which is treated as page 1 and
            // written back.
            StartingScreen = PlayerPrefs.GetInt("curList");
            if(StartingScreen == 0)
            {
                PlayerPrefs.SetInt("curList", 1);
                StartingScreen = 1;
            }
            _scroll_rect = gameObject.GetComponent<ScrollRect> ();
            if (_scroll_rect.horizontalScrollbar || _scroll_rect.verticalScrollbar)
            {
                Debug.LogWarning("Warning, using scrollbors with the Scroll Snap controls is not advised as it causes unpredictable results");
            }
            _screensContainer = _scroll_rect.content;

            if (PageStep == 0)
                PageStep = (int)_scroll_rect.GetComponent<RectTransform>().rect.width * 3;

            DistributePages();

            _lerp = false;

            // Converts the one-based starting page to a zero-based index.
            _currentScreen = StartingScreen - 1;

            // Normalized position is index / (pages - 1); with 3 pages, page 1 gives 0.5. A single
            // page stays at 0.
            _scroll_rect.horizontalNormalizedPosition = _currentScreen / Mathf.Max(1f, _screens - 1);
            ChangeBulletsInfo(_currentScreen);
            if (mainManager != null)
            {
                // Reports the starting page so the title screen's map images match it.
                mainManager.changeMapImg(CurrentScreen());
            }


            if (NextButton)
            {
                NextButton.GetComponent<Button>().onClick.AddListener(() => {
                    NextScreen();
                });
            }

            if (PrevButton)
            {
                PrevButton.GetComponent<Button>().onClick.AddListener(() => {
                    PreviousScreen();
                });
            }

            BtnSetActive(CurrentScreen());
        }
		
		void Update ()
		{
			if (_lerp) {
				_screensContainer.localPosition = Vector3.Lerp (_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime); 

				// Each frame the lerp covers a fraction transitionSpeed * deltaTime of the
				// remaining distance, so it only approaches the target; getting within 0.01 ends
				// it.
				if (Vector3.Distance (_screensContainer.localPosition, _lerp_target) < 0.01f) {
					_lerp = false;
				}

                // Within 5 units the page counts as reached: CurrentScreen updates _currentScreen
                // to the nearest page, which is how moves from the Command methods and GoToScreen
                // get recorded. This block runs every frame until the lerp stops.
                if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 5f)
                {
                    if(mainManager != null)
                    {
                        mainManager.changeMapImg(CurrentScreen());
                        BtnSetActive(CurrentScreen());

                    }

                    ChangeBulletsInfo(CurrentScreen());
                }
			}

			// Counts frames since the drag began, for the fast-swipe test in OnEndDrag.
			if (_fastSwipeTimer) {
				_fastSwipeCounter++;
			}
		}

        private void BtnSetActive(int num)
        {
            // Written for exactly three pages: index 0 hides Prev and index 2 hides Next. Either
            // button may be left unassigned.
            if (num == 2)
            {
                if (NextButton) NextButton.SetActive(false);
                if (PrevButton) PrevButton.SetActive(true);
            }
            else if(num == 0)
            {
                if (NextButton) NextButton.SetActive(true);
                if (PrevButton) PrevButton.SetActive(false);
            }
            else
            {
                if (NextButton) NextButton.SetActive(true);
                if (PrevButton) PrevButton.SetActive(true);
            }
        }

		public void NextScreen ()
		{
			// The bounds check keeps the index within 0.._screens-1; on the last page nothing
			// happens and no sound plays.
			if (_currentScreen < _screens - 1) {
				_currentScreen++;
				_lerp = true;
                SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
                SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);

                _lerp_target = _positions [_currentScreen];

				ChangeBulletsInfo (_currentScreen);
			}
		}

		public void PreviousScreen ()
		{
            if (_currentScreen > 0) {
				_currentScreen--;
				_lerp = true;
                SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
                SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);

                _lerp_target = _positions [_currentScreen];

				ChangeBulletsInfo (_currentScreen);
			}
		}

        /// <summary>
        /// Moves to any valid page but leaves _currentScreen for Update's CurrentScreen to set once
        /// the content is near the target.
        /// </summary>
        public void GoToScreen (int screenIndex)
		{
            
			if (screenIndex < _screens && screenIndex >= 0) {
				_lerp = true;
                SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);

				_lerp_target = _positions [screenIndex];

				ChangeBulletsInfo (screenIndex);
			}
		}

		/// <summary>
		/// Same step as NextScreen but without changing _currentScreen or playing the click sound;
		/// used for fast swipes.
		/// </summary>
		private void NextScreenCommand ()
		{
                if (_currentScreen < _screens - 1)
                {
                    _lerp = true;
                    SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);
                    _lerp_target = _positions[_currentScreen + 1];

                    ChangeBulletsInfo(_currentScreen + 1);
                }
		}

		private void PrevScreenCommand ()
		{
                if (_currentScreen > 0)
                {
                    _lerp = true;
                    SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);
                    _lerp_target = _positions[_currentScreen - 1];

                    ChangeBulletsInfo(_currentScreen - 1);
                }
		}

		/// <summary>
		/// Linear scan for the recorded position nearest start; returns Vector3.zero when there are
		/// none.
		/// </summary>
		private Vector3 FindClosestFrom (Vector3 start, List<Vector3> positions)
		{
			Vector3 closest = Vector3.zero;//set to zero to resolve error

			float distance = Mathf.Infinity;

			foreach (Vector3 position in _positions) {

				if (Vector3.Distance (start, position) < distance) {

					distance = Vector3.Distance (start, position);

					closest = position;

				}

			}

			return closest;
		}

		public int CurrentScreen(){
			Vector3 closestPosition = FindClosestFrom (_screensContainer.localPosition, _positions);
			// The match in GetPageforPosition succeeds because FindClosestFrom returns an element
			// of _positions; the result is also stored in _currentScreen.
			return _currentScreen = GetPageforPosition(closestPosition);
		}

		//Change the toggles if we have a pagination system attached
		private void ChangeBulletsInfo (int currentScreen)
		{
			if (Pagination) {

				for (int i = 0; i < Pagination.transform.childCount; i++) {

                        Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = ((currentScreen == i) ? true : false);
                }

			}

		}

		/// <summary>
		/// Sizes every child to this control's sizeDelta and sets its x to i * PageStep, so with
		/// PageStep 3000 and three pages they sit at 0, 3000 and 6000. The content's offsetMax.x is
		/// then set to the last page's x so it can scroll that far. Finally it records each page's
		/// content position by setting horizontalNormalizedPosition to i / (pages - 1) and reading
		/// back localPosition, which leaves the scroll at the last page.
		/// </summary>
		private void DistributePages ()
		{

			int offset = 0;
			int currentPosition = 0;

			Vector2 newSize = gameObject.GetComponent<RectTransform> ().sizeDelta;

			for (int i=0; i<_screensContainer.transform.childCount; i++) {

				RectTransform child = _screensContainer.transform.GetChild (i).gameObject.GetComponent<RectTransform> ();
				currentPosition = offset + (i * PageStep);
                

				newSize = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x,gameObject.GetComponent<RectTransform>().sizeDelta.y);
                child.sizeDelta = newSize;

				child.anchoredPosition = new Vector2 (currentPosition, 0f);
            }

			//Fix for full swipe on last pages width
			int endOffset = currentPosition + (offset * -1) ;
			_screensContainer.GetComponent<RectTransform> ().offsetMax = new Vector2 (endOffset, 0);


			_screens = _screensContainer.childCount;

			_positions = new List<Vector3>();
            if (_screens > 0)
            {
                for (float i = 0; i < _screens; i++)
                {
                    _scroll_rect.horizontalNormalizedPosition = (1 / Mathf.Max(1f, _screens - 1)) * i;
                    _positions.Add(_screensContainer.localPosition);
                }
            }

		}

		private int GetPageforPosition (Vector3 pos)
		{
			for (int i = 0; i < _positions.Count; i++) {
				// Unity's Vector3 == compares approximately, so a position taken from _positions
				// matches; no match returns page 0.
				if (_positions [i] == pos) {
					return i;
				}
			}
			return 0;
		}

		void OnValidate ()
		{
			//If the starting screen has been dragged in the editor out of range it will be reset to the last screen
			int childCount = gameObject.GetComponent<ScrollRect> ().content.childCount;

			// With no children this ends at 1 after both checks.
			if (StartingScreen > childCount) {
				StartingScreen = childCount;
			}

			if (StartingScreen < 1) {
				StartingScreen = 1;
			}

		}
		
		//Add a new child and update necessary details (eg. bullets)
		public void AddChild(GameObject GO)
		{
			_scroll_rect.horizontalNormalizedPosition = 0; //reset to first screen

			GO.transform.SetParent(_screensContainer);

			DistributePages ();
			
			// DistributePages leaves the scroll at the last page, so the current page's normalized
			// position is restored here.
			_scroll_rect.horizontalNormalizedPosition = _currentScreen / Mathf.Max(1f, _screens - 1);
		}
		
		//Remove a new child and update necessary details (eg. bullets
		public void RemoveChild(int index, out GameObject ChildRemoved)
		{
			ChildRemoved = null;
			if (index < 0 || index > _screensContainer.childCount) {
				return;
			}

			_scroll_rect.horizontalNormalizedPosition = 0; //Reset to first screen 

			int counter = 0;
			foreach (Transform child in _screensContainer) {
				if (index == counter) {
					child.SetParent(null);
					ChildRemoved = child.gameObject;
					break;
				}
				counter++;
			}

			DistributePages();

			// Keeps the index in range after the page count drops.
			if (_currentScreen > _screens - 1) {
				_currentScreen = _screens - 1; //change current screen to the last screen
			}

			_scroll_rect.horizontalNormalizedPosition = _currentScreen / Mathf.Max(1f, _screens - 1);
		}
		#region Interfaces
		public void OnBeginDrag (PointerEventData eventData)
		{
                // Records where the drag started and restarts the frame counter for the fast-swipe
                // test.
                _startPosition = _screensContainer.localPosition;
                _fastSwipeCounter = 0;
                _fastSwipeTimer = true;
                _currentScreen = CurrentScreen();
		}
		
		public void OnEndDrag (PointerEventData eventData)
		{
			_startDrag = true;
            if (_scroll_rect.horizontal)
            {
                    if (UseFastSwipe)
                        {
                            fastSwipe = false;
                            _fastSwipeTimer = false;
                            // Fast swipe: at most 30 frames and more than FastSwipeThreshold units
                            // of travel; with the defaults, a 150-unit drag over 20 frames
                            // qualifies.
                            if (_fastSwipeCounter <= _fastSwipeTarget)
                            {
                                if (Mathf.Abs(_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold)
                                {
                                    fastSwipe = true;
                                }
                            }

                            if (fastSwipe)
                            {
                                // Content moved left (start x greater than current x) means the
                                // next page.
                                if (_startPosition.x - _screensContainer.localPosition.x > 0)
                                {
                                    NextScreenCommand();
                                }
                                else
                                {
                                    PrevScreenCommand();
                                }
                            }
                            else
                            {
                                // Otherwise snaps to the nearest recorded page.
                                _lerp = true;
                                _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                                _currentScreen = GetPageforPosition(_lerp_target);
                            }
                        }
                        else
                        {
                            _lerp = true;
                            _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                            _currentScreen = GetPageforPosition(_lerp_target);
                        }
			}
		}
		
		public void OnDrag (PointerEventData eventData)
		{
			// Any drag cancels an ongoing snap lerp so the pointer controls the content.
			_lerp = false;
			if (_startDrag) {
				OnBeginDrag(eventData);
				_startDrag = false;
			}
		}
		#endregion
	}
}
