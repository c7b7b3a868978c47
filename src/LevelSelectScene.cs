/*
 * Drives the level select map. Start builds a camera path through every level button if none is
 * assigned. It wires each button's select, submit and click events and restores each button's
 * saved state, animating the level just played. It also links neighbouring buttons for keyboard or
 * gamepad navigation. Swipes add velocity, which Update reduces by a fixed drag each frame and
 * turns into seeks along the path. Button animation signals drive progress: finishing a level
 * unlocks and saves the next one, and the last level's star animation can play the game-complete
 * cutscene once.
 */
using System;
using Fabric;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Bombe;

public class LevelSelectScene : Disposer {
    public Selectable m_parentsBtn;
    public FollowTarget m_cameraFollowTarget;
    public TouchListener m_touchListener;
    public CameraPath m_cameraPath;
    /// <summary>
    /// Scales velocity into path fraction per second: 0.01 × velocity 10 × one second moves the
    /// camera a tenth of the path.
    /// </summary>
    public float m_percMoveCamera = 0.01f;
    public float m_pathSwipeForce = 1.0f;
    public float m_maxVelocity = 10.0f;
    /// <summary>
    /// Applied once per frame, not scaled by time; a negative value slows positive velocity, and
    /// Update subtracts it to slow negative velocity.
    /// </summary>
    public float m_pathDrag = -9.8f;
    public float m_pathVelocity = 0.0f;
    public GameCompleteCutscene m_gameCompleteCutscene;

    /// <summary>
    /// Filled in hierarchy order under "LevelButtons"; the array index is the level index used for
    /// m_levelStates and scene names.
    /// </summary>
    private Selectable[] m_levelButtons;
    private int _currLevelIndex = 0;
    private CameraPathAnimator _cameraPathAnim;
    private int _numLevelsUnlocked = 3;
    private int[] _levelTaps = new int[13];
    private float _selectLevelDelay = 0.5f;

    void Start() {
        m_touchListener.gameObject.SetActive(true);
        Application.targetFrameRate = 60;

        m_levelButtons = GameObject.Find("LevelButtons").GetComponentsInChildren<Selectable>();

        // Initialize camera
        if (m_cameraPath == null) {
            // The new object carries both path components, and one point is added per button, so
            // the camera path passes every level in button order.
            m_cameraPath = new GameObject("CameraPath", new Type[]{ typeof(CameraPath), typeof(CameraPathAnimator) }).GetComponent<CameraPath>();
            m_cameraPath.transform.parent = transform;
            m_cameraPath.transform.localPosition = Vector3.zero;
            m_cameraPath.Clear();
            m_cameraPath.GetComponent<CameraPathAnimator>().animationObject = m_cameraFollowTarget.transform;

            // Add all buttons to camera path
            for (int i = 0; i < m_levelButtons.Length; ++i) {
                m_cameraPath.AddPoint(m_levelButtons[i].transform.position);
            }
        }

        // Seek to beginning of path and disable movement
        _cameraPathAnim = m_cameraPath.GetComponent<CameraPathAnimator>();
        m_cameraFollowTarget.enabled = false;

        // add all level buttons to nav list
        Selectable btn = null;
        Selectable prevBtn = null;

        for (int i = 0; i < m_levelButtons.Length; ++i) {
            btn = m_levelButtons[i];
                        LevelSelectButton levelBtn = btn.GetComponent<LevelSelectButton>();
            levelBtn.m_dory.gameObject.SetActive(false);

            // Copies the loop index so each listener captures its own value rather than the shared
            // loop variable.
            int currIndex = i;
            EventTrigger trigger = btn.gameObject.AddComponent<EventTrigger>();

            // On Select - update camera
            var selectEntry = new EventTrigger.Entry();
            selectEntry.eventID = EventTriggerType.Select;
            selectEntry.callback.AddListener((data) => { SelectButton(currIndex); });
            trigger.triggers.Add(selectEntry);

            // On Submit - either Click or Keyboard Touch
            var submitEntry = new EventTrigger.Entry();
            submitEntry.eventID = EventTriggerType.Submit;
            submitEntry.callback.AddListener((data) => { SubmitButton(currIndex); });
            trigger.triggers.Add(submitEntry);

            var pointerEntry = new EventTrigger.Entry();
            // Pointer clicks also submit, so touch and mouse load a level just as keyboard submit
            // does.
            pointerEntry.eventID = EventTriggerType.PointerClick;
            pointerEntry.callback.AddListener((data) => { SubmitButton(currIndex); } );
            trigger.triggers.Add(pointerEntry);

			// Both signals carry a level index and drive the unlock chain handled in
			// OnLevelButtonAnimComplete and OnStarUnlockAnimComplete.
			this.Connect<int>(levelBtn.m_levelCompleteAnimFinished, OnLevelButtonAnimComplete);
			this.Connect<int>(levelBtn.m_starUnlockAnimComplete, OnStarUnlockAnimComplete);

            // Get the current state of this button and set the appropriate state
			levelBtn.m_levelNum = i;
			// For the last-played level, a stored state of locked means the saved state is shown
			// directly. Otherwise the button starts from the state recorded before play and
			// animates to the saved one, with touch off until OnStarUnlockAnimComplete turns it
			// back on. The recorded state is then brought up to date, so a later return does not
			// replay the animation.
			if (GlobalSettings.level._ == i) {
				if (GlobalSettings.m_currLevelState == GameInfo.LevelState.locked) {
					levelBtn.SetState(GlobalSettings.m_gameInfo.m_levelStates[i]);
				}
				else {
					levelBtn.SetState(GlobalSettings.m_currLevelState);
                    m_touchListener.gameObject.SetActive(false);
					levelBtn.SetStateAnimated(GlobalSettings.m_gameInfo.m_levelStates[i]);
					GlobalSettings.m_currLevelState = GlobalSettings.m_gameInfo.m_levelStates[i];
				}
			} else {
				levelBtn.SetState(GlobalSettings.m_gameInfo.m_levelStates[i]);
			}

            // If we just leveled up, set the next level to unlocked
            if (i < m_levelButtons.Length - 1 && GlobalSettings.m_gameInfo.m_levelStates[i] >= GameInfo.LevelState.star1 && GlobalSettings.m_gameInfo.m_levelStates[i+1] == GameInfo.LevelState.locked) {
                levelBtn.GetComponent<LevelSelectButton>().LevelCompleted();
            }

            // Bubbles appear on every button whose next level is not locked; the last button never
            // shows them.
            if (i < m_levelButtons.Length  - 1 && GlobalSettings.m_gameInfo.m_levelStates[i+1] != GameInfo.LevelState.locked) {
                m_levelButtons[i].GetComponent<LevelSelectButton>().ShowBubbles();
            }

            // Setup navigation
            Navigation nav = btn.navigation;
            // Navigation is a struct, so every change is written back. Up goes to the parents
            // button, left goes to the previous button, and the previous button's right link is
            // set here to the current one.
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = m_parentsBtn;
            if (prevBtn != null) {
                nav.selectOnLeft = prevBtn;
                Navigation prevNav = prevBtn.navigation;
                prevNav.selectOnRight = btn;
                prevBtn.navigation = prevNav;
            }

            btn.navigation = nav;
            prevBtn = btn;
        }

        // Set current selected button
        if (m_levelButtons.Length > 0) {
            // The first level and any index below it seek to 0, the last seeks to 1, and levels in
            // between seek to the path point nearest their button.
            _currLevelIndex = GlobalSettings.level._;
            SelectButton(_currLevelIndex);

            // Seek the camera to the current level
            if (_currLevelIndex > 0 && _currLevelIndex < m_levelButtons.Length - 1) {
                _cameraPathAnim.Seek(m_cameraPath.GetNearestPoint(m_levelButtons[_currLevelIndex].transform.position));
            }
            else if (_currLevelIndex == m_levelButtons.Length - 1) {
                _cameraPathAnim.Seek(1.0f);
            }
            else {
                _cameraPathAnim.Seek(0.0f);
            }
        }

        this.Connect<Vector2>(m_touchListener.swipe, OnSwipe);
        this.Connect<Vector2>(m_touchListener.pointerDown, OnPointerDown);

        EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop");
        EventManager.Instance.PostEvent("MX/Music_HomeLevelSelect");

        DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN);
        DMOAnalyticsWrapper.StartTiming(-1);
    }
    
	void Update() {
        _selectLevelDelay -= Time.deltaTime;

        // Apply drag
        if (m_pathVelocity > 0.0f) {
            // Example: velocity 25 becomes 15.2 with the default drag and is clamped to 10; the
            // next frame gives 0.2 and the one after stops at 0.
            m_pathVelocity += m_pathDrag;
            m_pathVelocity = Mathf.Clamp(m_pathVelocity, 0.0f, m_maxVelocity);
            if (m_pathVelocity <= 0.0f) {
                m_pathVelocity = 0.0f;
            }
            _cameraPathAnim.Seek(_cameraPathAnim.percentage + m_percMoveCamera * m_pathVelocity * Time.deltaTime);
        } else if (m_pathVelocity < 0.0f) {
            // Mirrors the positive case: drag is subtracted and the value clamped to the range
            // from -m_maxVelocity to 0.
            m_pathVelocity -= m_pathDrag;
            m_pathVelocity = Mathf.Clamp(m_pathVelocity, -m_maxVelocity, 0.0f);
            if (m_pathVelocity >= 0.0f) {
                m_pathVelocity = 0.0f;
            }
            _cameraPathAnim.Seek(_cameraPathAnim.percentage + m_percMoveCamera * m_pathVelocity * Time.deltaTime);
        }

		// Cancel leaves for the title scene from any state of this screen.
		if (Input.GetButtonDown("Cancel")) {
			Preloader.Goto("TitleScene");
		}
	}
    
	void OnDestroy() {
		DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN, -1);
	}

    void OnPointerDown(Vector2 position) {
        // Any touch stops the camera's glide at once.
        m_pathVelocity = 0.0f;
    }

    void OnSwipe(Vector2 direction) {
        // A leftward swipe (negative x) adds positive velocity and moves forward along the path; a
        // rightward swipe moves back.
        if (direction.x < 0.0f) {
            m_pathVelocity += (m_pathSwipeForce * -direction.x);
        } else if (direction.x > 0.0f) {
            m_pathVelocity -= (m_pathSwipeForce * direction.x);
        }
    }

    public void SelectButton(int nIndex) {
        if (m_levelButtons.Length == 0) {
            return;
        }

        Debug.Log("SelectButton: " + nIndex);
        _selectLevelDelay = 0.5f;

        _currLevelIndex = nIndex;
        Selectable btn = m_levelButtons[nIndex];
        btn.Select();

        // also set the navigation for the parents button
        Navigation parentNav = m_parentsBtn.navigation;
        parentNav.selectOnDown = btn;
        m_parentsBtn.navigation = parentNav;

        if (m_cameraFollowTarget != null) {
            m_cameraFollowTarget.m_currentTarget = btn.transform;
        }
    }

    public void SubmitButton(int nIndex) {
        // Load the level
        if (TransitionWithFade.isLoading) {
            return;
        }

        // Locked levels ignore submits; index 0 loads "Level1Scene".
        if (GlobalSettings.m_gameInfo.m_levelStates[nIndex] != GameInfo.LevelState.locked) {
            EventManager.Instance.PostEvent("SFX/UI/PlayButton");
            GlobalSettings.level._ = nIndex;
			DMOAnalyticsWrapper.LogPageView(nIndex + "_" + DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN);
			DMOAnalyticsWrapper.LogLevelNavigation(nIndex);
			DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.HOME_SCREEN, DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN, "Mission Select Button");
            GotoLevel("Level" + (nIndex + 1) + "Scene");
        }

    }

    void OnLevelButtonAnimComplete(int nLevelIndex) {
        Debug.Log("Level Button Anim Complete: " + nLevelIndex);

        // The last level has no successor. For others, the next level is unlocked, its button
        // animates, the data is saved, and selecting it fires the Select trigger wired in Start.
        if (nLevelIndex < m_levelButtons.Length - 1) {
            GlobalSettings.m_gameInfo.m_levelStates[nLevelIndex+1] = GameInfo.LevelState.unlocked;
            m_levelButtons[nLevelIndex+1].GetComponent<LevelSelectButton>().SetState(GameInfo.LevelState.unlocked, true);

            GlobalSettings.m_gameInfo.SaveData();

            m_levelButtons[nLevelIndex+1].Select();
        }
    }

	void OnStarUnlockAnimComplete(int nLevelIndex) {
		Debug.Log("Level Button Star Unlock Complete: " + nLevelIndex);

		// Repeats the level-up check from Start, so a level whose star animation just finished
		// plays its completion if the next level is still locked.
		if (nLevelIndex < m_levelButtons.Length - 1 && GlobalSettings.m_gameInfo.m_levelStates[nLevelIndex] >= GameInfo.LevelState.star1 && GlobalSettings.m_gameInfo.m_levelStates[nLevelIndex+1] == GameInfo.LevelState.locked) {
			m_levelButtons[nLevelIndex].GetComponent<LevelSelectButton>().LevelCompleted();
		}

        // Touch is turned back on after any star animation. For the last level with the cutscene
        // unseen, it is turned off again until the one-shot cutscene signal calls
        // GameCompleteCutsceneComplete, and the seen flag is saved.
        m_touchListener.gameObject.SetActive(true);
        if (!GlobalSettings.m_gameInfo.m_seenGameCompleteCutscene && nLevelIndex == m_levelButtons.Length - 1) {
                       m_touchListener.gameObject.SetActive(false);
            Add(m_gameCompleteCutscene.m_cutsceneComplete.Connect(GameCompleteCutsceneComplete).Once());
            m_gameCompleteCutscene.Play();
            GlobalSettings.m_gameInfo.m_seenGameCompleteCutscene = true;
            GlobalSettings.m_gameInfo.SaveData();
        }
	}

    void GameCompleteCutsceneComplete() {
        m_touchListener.gameObject.SetActive(true);
    }

    public void GotoLevel(string sLevelName) {
        // Stops the music and ambience posted in Start before fading to the level.
        EventManager.Instance.PostEvent("MX/Music_HomeLevelSelect", EventAction.StopSound);
        EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop", EventAction.StopSound);
        TransitionWithFade.transitionWithFade(sLevelName, Color.clear, Color.black, 0.5f);
    }

	public void GotoParentsScreen() {
		DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.HOME_SCREEN, DMOAnalyticsWrapper.AGE_GATE, "Parent Section Button");
		TransitionWithFade.transitionWithFade("ParentsScene", Color.clear, Color.black, 1.0f);
	}
}
