/*
 * Base class for a prop moment started by a 2D trigger. Start finds or adds Disposer and Script
 * components, then connects one-shot handlers to the OnCollisionEnter2DEmitSignal on this object
 * and on an optional "SecondTrigger" child. Beginning the moment turns off the level's idle check,
 * emits m_momentStarted, which level managers use to move their chasers, and takes the first
 * selected prop. SpawnProp places props into the containers. PropMomentComplete restores the idle
 * check, emits m_momentEnded and removes this component, and OnDestroy disposes everything
 * registered with the disposer.
 */
using UnityEngine;
using Bombe;

public class PropMoment : MonoBehaviour
{
	public GameObject m_propContainer;
  public GameObject[] m_secondaryPropContainers;
  public Signal m_momentStarted = new Signal();
  public Signal m_momentEnded = new Signal();
  public bool m_allowMultipleActivations = false;
	public PropManager.PropType[] m_applicableProps;
  public string[] m_triggerVO;

  protected Disposer _disposer;
  protected Script _script;
  protected string _propNameVOAudioClip;
  protected GameObject _selectedPropPrefab;
  protected bool _hasMomentBeenTriggered;

  //Class Interanl Variabels
	private PropManager.PropType[] _availablePropChoices;
	private GameObject[] _availablePropChoicePrefabs;

	protected virtual void Start()
	{
    _disposer = gameObject.GetComponent<Disposer>();
    if(!_disposer)
    {
      _disposer = gameObject.AddComponent<Disposer>();
    }

    _script = gameObject.GetComponent<Script>();
    if(!_script)
    {
      _script = gameObject.AddComponent<Script>();
    }

    AddTriggerListeners();
  }

  protected virtual void BeginPropMomentHandler(GameObject other)
  {
    // With m_allowMultipleActivations false, the moment can begin only once.
    if(_hasMomentBeenTriggered && !m_allowMultipleActivations)
    {
      return;
    }
    Singleton<GameManager>.Instance.m_levelManager.checkIdle = false;
    _hasMomentBeenTriggered = true;
    
    m_momentStarted.Emit();

    _selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
  }

  public virtual void SpawnProp()
  {
    if(m_propContainer == null)
    {
      // The error is logged but spawning continues.
      Debug.LogError("The Prop Container variable of the " + name + " game object must be set accordingly.");
    }
    if(_selectedPropPrefab == null)
    {
      _selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
    }
    if(m_secondaryPropContainers != null)
    {
      for (int i = 0; i < m_secondaryPropContainers.Length; i++) 
      {
        // Each secondary container gets a fresh copy of the selected prefab, while the main
        // container receives the selected object itself.
        AddPropToContainer(m_secondaryPropContainers[i]);
      }
    }
    AddPropToContainer(m_propContainer.gameObject, _selectedPropPrefab);
    m_propContainer.SetActive(true);
  }

  protected virtual GameObject AddPropToContainer(GameObject propContainer, GameObject propPrefab = null)
  {
    if(propPrefab == null)
    {
      propPrefab = Instantiate(_selectedPropPrefab);
    }
    Vector3 oldScale = propContainer.transform.localScale;
    // The container is at unit scale while the prop is parented, so its scale is not divided out;
    // restoring oldScale then scales the prop along with the container.
    propContainer.transform.localScale = Vector3.one;

    // Spawn the Instance inside the Container and reset local transform
    propPrefab.transform.SetParent(propContainer.transform);
    propPrefab.transform.localPosition = Vector2.zero;
    // Matches the container's world rotation rather than resetting the local rotation.
    propPrefab.transform.rotation = propContainer.transform.rotation;

    propContainer.transform.localScale = oldScale;

    return propPrefab;
  }

  protected void AddTriggerListeners()
  {
    GetComponent<OnCollisionEnter2DEmitSignal>().OnTriggerSignal.Connect(BeginPropMomentHandler).Once();
    Transform secondTrigger = transform.Find("SecondTrigger");
    if(secondTrigger != null)
    {
      // Only a child named exactly "SecondTrigger" is hooked, once, to
      // SecondTriggerActivatedHandler.
      secondTrigger.gameObject.GetComponent<OnCollisionEnter2DEmitSignal>().OnTriggerSignal.Connect(SecondTriggerActivatedHandler).Once();
    }
  }

  public virtual void SecondTriggerActivatedHandler(GameObject other)
  { /* Override in inherited classes*/ }

  protected void EnableUserControl()
  {
    Singleton<DoryController>.Instance.SetIsUserControlled (true);
  }

  protected void DisableUserControl()
  {
    Singleton<DoryController>.Instance.SetIsUserControlled(false);
  }

  public void PropSelected(PropManager.PropType propType)
  {
    PropManager.selectedProp = propType;

    // This instantiates the chosen prop and reads its name voiceover from its PropNameVOReference.
    _selectedPropPrefab = PropManager.GetSelectedPropPrefab();
    _propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;
  }

  protected virtual void PropMomentComplete()
  {
    Singleton<GameManager>.Instance.m_levelManager.checkIdle = true;
    m_momentEnded.Emit();
    // Only this component is destroyed, not its GameObject, and its OnDestroy then disposes the
    // disposer.
    Destroy(this);
  }

  void OnDestroy()
  {
    _disposer.Dispose ();
  }
}
