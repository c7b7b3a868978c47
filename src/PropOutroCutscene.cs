/*
 * Shows the prop the player picked at the end of a level, then plays its outro VO. Play places
 * copies of the second selected prop in the containers, caches that prop's name clip and listens
 * for VO completion. The bubble transition's halfway signal hides Dory. Animator events call the
 * VO and SFX methods, and CutsceneComplete hands off to the level outro. Subclasses replace the
 * spawn, transition and completion steps.
 */
using Fabric;
using UnityEngine;

public class PropOutroCutscene : MonoBehaviour
{ 
	public Transform		m_propContainer;
	public GameObject[]		m_secondaryPropContainers;		// used by boss levels
	public string[]			m_outroVO;
	
	
	//--------------------------------------
	// PRIVATE VARIABLES
	//--------------------------------------
	
	protected GameObject 	_selectedPropPrefab;
	protected string 		_propNameVOAudioClip;
	protected Animator		_animator;
	/// <summary>
	/// Stored so OnDestroy can disconnect the handler when this object goes away.
	/// </summary>
	private Bombe.SignalConnection _voSequenceCompleteConnection;
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public virtual void Start()
	{
		_animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// SpawnProp must run first because it sets _selectedPropPrefab, which the name clip is read
	/// from.
	/// </summary>
	public void Play()
	{
		// Build prop
		SpawnProp();
		
		// cache "prop name" VO clip
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		// add event listener
		_voSequenceCompleteConnection = AudioManager.Instance.VOSequenceCompleteSignal.Connect( VOSequenceCompleteHandler );

		// triggers outro audio after the bubble transition is at the halfway point (the camera switching)
		GetComponentInChildren<BubbleTransition>(true).transitionHalfwaySignal.Connect( TransitionHalfwaySignalHandler ).Once();
	}

	protected virtual void SpawnProp()
	{
		// Index 1 is the second prop picked during the intro cutscene.
		_selectedPropPrefab = GameManager.Instance.selectedProps[ 1 ];
		
		AddPropToContainer( m_propContainer.gameObject );
		
		// The secondary containers may be null; if set, each one gets its own copy of the prop.
		if( m_secondaryPropContainers != null )
		{
			for( int i = 0; i < m_secondaryPropContainers.Length; ++i )
			{
				AddPropToContainer( m_secondaryPropContainers[i] );
			}
		}
	}

	public void AddVOToSequence( int index )
	{
		Debug.Log("OutroCutscene::AddVOToSequence() index:" + index);
		AudioManager.Instance.PlayDoryDialogSequence(m_outroVO[index], false);
	}
	
	public void AddPropNameVOToSequence()
	{
		AudioManager.Instance.PlayDoryDialogSequence(_propNameVOAudioClip, false);
	}

	public void PlaySFX(string fabricEventName)
	{
		EventManager.Instance.PostEvent(fabricEventName);
	}
	
	public void StopSFX(string fabricEventName)
	{
		EventManager.Instance.PostEvent(fabricEventName, EventAction.StopSound);
	}

	//--------------------------------------
	// EVENT HANDLERS
	//--------------------------------------
	
	protected void VOSequenceCompleteHandler()
	{
		// The signal can fire before Start has cached the Animator, in which case the trigger is
		// skipped.
		if( _animator != null ) 
		{
			_animator.SetTrigger("VOComplete");
		}
	}
	
	void OnDestroy()
	{
		if( _voSequenceCompleteConnection != null ) _voSequenceCompleteConnection.Dispose();
	}
	
	public virtual void CutsceneComplete()
	{
		GameManager.Instance.m_levelManager.PlayLevelOutro();
	}

	protected virtual void TransitionHalfwaySignalHandler()
	{ 
		// Dory is hidden behind the transition so that only the cutscene is seen.
		DoryController.Instance.gameObject.SetActive( false );
	}
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	protected void AddPropToContainer( GameObject propContainer )
	{
		var prop = GameObject.Instantiate(_selectedPropPrefab);

		// The container's scale is set to one during parenting because SetParent keeps world
		// scale. With a container scale of 2, the prop's local scale would otherwise become 0.5.
		var save = propContainer.transform.localScale;
		propContainer.transform.localScale = Vector3.one;
		prop.transform.SetParent(propContainer.transform);
		prop.transform.localPosition = Vector2.zero;
		// Restoring the scale after parenting lets the prop scale with its container.
		propContainer.transform.localScale = save;

		// The prop copies the container's layer so it renders with the cutscene's cameras.
		prop.layer = propContainer.layer;
	}
}
