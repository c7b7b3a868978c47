/*
 * Drives a pause overlay that opens from the pause button, the Cancel input or a loss of focus,
 * and closes from its Play, Replay and Quit buttons. Opening shows the menu and tint, pauses
 * Fabric audio and sets the shared GlobalSettings.isPaused flag. Closing reverses these, with
 * optional slide and fade tweens on estimated time. Time.timeScale is touched only when
 * m_pauseGlobalTime is set. Start must run first to compute the on-screen and off-screen menu
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseMenuController : MonoBehaviour
{
	public GameObject				m_pauseButton;
	public Button					m_playButton;
	public Button					m_quitButton;
	public Button					m_replayButton;
	public GameObject				m_pauseMenu;
	public GameObject				m_tint;
	public bool						m_animated = true;
	public bool						m_pauseGlobalTime = false;

	private Vector3					_pauseMenuOnScreenLoc;
	private Vector3					_pauseMenuOffScreenLoc;
	
	private GameObject				_prevUISelection = null;

	void Start()
	{
		// Fabric audio starts unpaused whatever its prior state.
		Fabric.FabricManager.Instance.Pause(false);
		
		if (m_animated && m_pauseGlobalTime)
		{
			Debug.LogError("If the Pause Menu Animated flag is enabled, then the global timescale cannot be used to pause as it will prevent the pause menu's animation. That is, the Animated and PauseGlobalTime flags are mutually exclusive.");
		}
		
		RectTransform myTransform = m_pauseMenu.GetComponent<RectTransform>();

		_pauseMenuOnScreenLoc = myTransform.position;
		
		Canvas myCanvas = m_pauseMenu.GetComponentInParent<Canvas>();
		// Same off-screen calculation: screen height plus the rect's top edge scaled to pixels.
		var yPos = Screen.height + myTransform.rect.yMax * myCanvas.scaleFactor;
		
		_pauseMenuOffScreenLoc = new Vector3(_pauseMenuOnScreenLoc.x, yPos , 0);
		
		m_pauseButton.SetActive(true);
		
		m_pauseMenu.SetActive(false);
		m_tint.SetActive(false);
	}

	public void Update()
	{
		if (Input.GetButtonDown("Cancel"))
		{
			// The shared paused flag picks the direction, so Cancel toggles the menu.
			if (GlobalSettings.isPaused._ == false)
			{
				//Hide/Display Pause Menu
				PauseButtonClickedHandler();
			}
			else
			{
				PlayButtonClickedHandler();
			}
		}
	}

	public void OnDisable()
	{
		if(Fabric.FabricManager.Instance != null)
		{
			Fabric.FabricManager.Instance.Pause(false);
		}
	}

	void OnDestroy()
	{
		// Resets the paused flag and, when used, the time scale, so destroying the menu cannot
		// leave the game frozen.
		ResumeGame();
	}

	void OnApplicationFocus( bool focusStatus )
	{
		// Pauses only on focus loss when not already paused. Regaining focus does nothing, so the
		// menu stays open.
		if(!focusStatus && GlobalSettings.isPaused._ == false)
		{
			PauseButtonClickedHandler();
		}
	}

	public void ShowPauseMenu()
	{
		DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.PAUSE_SCREEN);

		Fabric.FabricManager.Instance.Pause(true);
		Fabric.EventManager.Instance.PostEvent("SFX/UI/PauseButton");

		m_pauseButton.SetActive(false);
		m_pauseMenu.SetActive(true);
		
		// Stored so PlayButtonClickedHandler can restore the previous UI selection after closing.
		_prevUISelection = EventSystem.current.currentSelectedGameObject;
		
		//Set the initial selection
		m_pauseMenu.transform.FindChild("PlayBtn").GetComponent<Button>().Select();

		m_tint.SetActive(true);
		
		// Re-enables the buttons that the three click handlers disable.
		m_playButton.enabled = true;
		m_quitButton.enabled = true;
		m_replayButton.enabled = true;

		if(m_animated)
		{
			LeanTween.alpha(m_pauseButton.GetComponent<RectTransform>(), 0f, 0.5f).setUseEstimatedTime(true);
			LeanTween.alpha(m_tint.GetComponent<RectTransform>(), 0.5f, 0.5f).setUseEstimatedTime(true);
			
			m_pauseMenu.gameObject.transform.position = _pauseMenuOffScreenLoc;
			LeanTween.moveY(m_pauseMenu, _pauseMenuOnScreenLoc.y, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.25f).setUseEstimatedTime(true);
		}
		else
		{
			m_pauseMenu.gameObject.transform.position = _pauseMenuOnScreenLoc;
		}
	}
	
	public void HidePauseMenu()
	{
		Fabric.FabricManager.Instance.Pause(false);

		if(m_animated)
		{
			LeanTween.moveY(m_pauseMenu, _pauseMenuOffScreenLoc.y, 0.5f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true);
			// The tint fade ends last (0.25s delay plus 0.5s, against the 0.5s slide), so its
			// callback deactivates the objects only after the slide-out.
			LeanTween.alpha(m_tint.GetComponent<RectTransform>(), 0, 0.5f).setDelay(0.25f).setOnComplete(HidePauseMenuAniComplete).setUseEstimatedTime(true);
		}
		else
		{
			HidePauseMenuAniComplete();
		}
	}

	public void HidePauseMenuAniComplete()
	{
		m_pauseButton.SetActive(true);
		m_pauseMenu.SetActive(false);
		m_tint.SetActive(false);
		
		if(m_animated)
		{	
			LeanTween.alpha(m_pauseButton.GetComponent<RectTransform>(), 1f, 0.5f).setUseEstimatedTime(true);
		}
	}



	public void PauseButtonClickedHandler()
	{
		ShowPauseMenu();
		PauseGame();
	}

	public void PlayButtonClickedHandler()
	{
		// A disabled Button ignores clicks, so a second press during the close animation does
		// nothing.
		m_playButton.enabled = false;
		m_quitButton.enabled = false;
		m_replayButton.enabled = false;

		// Appending string.Empty turns the level value into a string for the analytics call.
		DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.PAUSE_SCREEN, GlobalSettings.level._ + string.Empty, "Resume Button");

		HidePauseMenu();

		//Update SelectedGameObject for the event system since the UI will be turning visible again
		if (_prevUISelection != null)
		{
			EventSystem.current.SetSelectedGameObject(_prevUISelection);
		}
		
		ResumeGame();
	}

	public void RePlayButtonClickedHandler()
	{
		m_playButton.enabled = false;
		m_quitButton.enabled = false;
		m_replayButton.enabled = false;

		DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.PAUSE_SCREEN, GlobalSettings.level._ + string.Empty, "Restart Button");

		// The paused flag and any zeroed time scale are reset before the active scene is reloaded.
		ResumeGame();

		TransitionWithFade.transitionWithFade(SceneManager.GetActiveScene().name, Color.clear, Color.black, 0.5f);
	}

	public void QuitButtonClickedHandler()
	{
		m_playButton.enabled = false;
		m_quitButton.enabled = false;
		m_replayButton.enabled = false;

		DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.PAUSE_SCREEN, GlobalSettings.level._ + "_" + DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN, "Home Button");
		DMOAnalyticsWrapper.EndLevel(GlobalSettings.level._, true);

		ResumeGame();

		TransitionWithFade.transitionWithFade("LevelSelectScene", Color.clear, Color.black, 0.5f);
	}

	public void PauseGame()
	{
		GlobalSettings.isPaused._ = true;

		if ( m_pauseGlobalTime == true)
		{
			// Freezes scaled time. With m_pauseGlobalTime off, pausing relies only on code that
			// reads the isPaused flag.
			Time.timeScale = 0;
		}
		else 
		{}
	}

	public void ResumeGame()
	{
		GlobalSettings.isPaused._ = false;
		
		if ( m_pauseGlobalTime == true)
		{
			Time.timeScale = 1;
		}
		else 
		{}
	}
}
