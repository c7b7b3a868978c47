using UnityEngine;

using Fabric;
using Bombe;

/// <summary>
/// Plays the end-of-game cutscene on this object's animator and gives public methods that pan a
/// camera animator, post Fabric events and emit m_cutsceneComplete. If the cutscene has already
/// been seen, the animator is disabled and the idle level-select child is shown instead.
/// </summary>
public class GameCompleteCutscene : MonoBehaviour {

    public Animator m_cameraAnimator;
    public Signal m_cutsceneComplete = new Signal();
	private Animator _animator;


	// Use this for initialization
	void Start () 
    {
		_animator = GetComponent<Animator>();
        
        // The seen flag comes from GlobalSettings and is only read here.
        if(GlobalSettings.m_gameInfo.m_seenGameCompleteCutscene)
        {
        	_animator.enabled = false;
			// transform.Find looks up a child by name, so renaming that child makes this throw.
			gameObject.transform.Find("Dory@Idle_LevelSelect").gameObject.SetActive(true);
        }
	}

	public void Play()
    {
        Debug.Log("GameCompleteCutscene::Play() ");
    	// Plays the state by name, so the animator needs a state called GameCompleteCutscene.
    	_animator.Play("GameCompleteCutscene");
    }

    public void CameraPanUp()
    {
    	// These camera methods only set triggers. The camera animator's transitions decide the
    	// actual movement.
    	m_cameraAnimator.SetTrigger("PanUp");
    }

    public void CameraPanDown()
    {
        Debug.Log("GameCompleteCutscene::CameraPanDown() ");
    	m_cameraAnimator.SetTrigger("PanDown");
    }

    public void CutsceneComplete()
    {
    	// Emits to whatever was connected to m_cutsceneComplete.
    	m_cutsceneComplete.Emit();
    }

    public void PlaySFX(string fabricEventName)
    {
        // Posts any event name passed in, with no game object attached.
        EventManager.Instance.PostEvent(fabricEventName);
    }

	void Update () {
	}
}
