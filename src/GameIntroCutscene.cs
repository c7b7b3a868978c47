/*
 * Runs the title intro cutscene. Most of its public methods are driven by the Animator timeline.
 * Play turns on the cameras once the bubble transition is halfway through. Each completed VO
 * sequence advances the Animator. CutsceneComplete records that the intro was seen and fades to
 * the level select scene.
 */
using Bombe;
using UnityEngine;
using Fabric;

public class GameIntroCutscene : Disposer
{
	public GameObject	m_bubbles;
	public string[]		m_outroVO;
	
	// refs
	protected string _propNameVOAudioClip;
	protected Animator _animator;
	protected GameObject _cameras;

	private void Start()
	{
		_animator = GetComponent<Animator>();
		
		_cameras = transform.FindChild("Cameras").gameObject;
		
		// The connection is passed to the Disposer base through Add instead of being kept in a
		// field.
		Add( AudioManager.Instance.VOSequenceCompleteSignal.Connect( VOSequenceCompleteHandler ) );
	}

	public void Play()
	{
		Debug.Log(gameObject.name);

		// Once limits the handler to the first halfway signal, and the true argument finds the
		// BubbleTransition even when it is inactive.
		GetComponentInChildren<BubbleTransition>(true).transitionHalfwaySignal.Connect( TransitionHalfwaySignalHandler ).Once();
	}

	public void AddVOToSequence( int index )
	{
		AudioManager.Instance.PlayDoryDialogSequence(m_outroVO[index], false);
	}

	protected void VOSequenceCompleteHandler()
	{
		Debug.Log("VOSequenceCompleteHandler");
		// Each finished VO sequence fires this trigger so the Animator can move to its next state.
		_animator.SetTrigger("VOComplete");
	}

	public void CutsceneComplete()
	{
		Debug.Log( "GameIntroCutscene::CutsceneComplete() " );
		DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.HOME_SCREEN);
		
		// The flag is saved before the scene change so the intro state persists.
		GlobalSettings.m_gameInfo.m_seenTitleIntro = true;
		GlobalSettings.m_gameInfo.SaveData();
		
		EventManager.Instance.PostEvent("MX/Music_AppIntro", EventAction.StopSound);
		
		// The fade goes from clear to black, covering the screen before LevelSelectScene loads.
		TransitionWithFade.transitionWithFade( "LevelSelectScene", Color.clear, Color.black );
	}

	public void ActivateBubbles()
	{
		m_bubbles.SetActive( true );
	}

	protected void TransitionHalfwaySignalHandler()
	{
		_cameras.SetActive( true );
	}
}
