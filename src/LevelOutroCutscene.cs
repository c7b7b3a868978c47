/*
 * Runs the cutscene at the end of a level. Start hides its cameras. Play waits for the bubble
 * transition's halfway signal, then shows the cameras, switches the ambience, listens for VO
 * completion and removes the prop outro cutscene. Animator events then play the VO lines in order
 * and end in GameComplete.
 */
using UnityEngine;
using Fabric;

public class LevelOutroCutscene : MonoBehaviour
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
		// The cameras stay hidden until the transition reaches its midpoint.
		_cameras.SetActive(false);
	}

	public void Play()
	{
		Debug.Log(gameObject.name);

		GetComponentInChildren<BubbleTransition>(true).transitionHalfwaySignal.Connect( TransitionHalfwaySignalHandler ).Once();
	}

	public void AddVOToSequence( int index )
	{
		// Only the first VO line stops the level music, so later lines play without restarting
		// that stop.
		if(index == 0)
		{
			// stop level music
			EventManager.Instance.PostEvent(GameManager.Instance.m_levelManager.m_musicEventName, EventAction.StopSound);
		}
		AudioManager.Instance.PlayDoryDialogSequence(m_outroVO[index], false);
	}

	protected void VOSequenceCompleteHandler()
	{
		_animator.SetTrigger("VOComplete");
	}

	public void CutsceneComplete()
	{
		GameManager.Instance.GameComplete();
	}

	public void ActivateBubbles()
	{
		m_bubbles.SetActive( true );
	}

	protected void TransitionHalfwaySignalHandler()
	{
		_cameras.SetActive( true );
		
		// This connection is not made with Once and is not stored, so the handler runs for every
		// VO sequence that completes.
		AudioManager.Instance.VOSequenceCompleteSignal.Connect( VOSequenceCompleteHandler );   

		EventManager.Instance.PostEvent(GameManager.Instance.m_levelManager.m_ambienceEventName, EventAction.StopSound);
		EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop");
		
		// The prop outro cutscene is destroyed here, behind the transition.
		Destroy( GameManager.Instance.m_levelManager.m_propOutroCutscene );
	}
}
