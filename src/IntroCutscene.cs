/*
 * Runs a level's intro cutscene, in which the player picks props from three bubble buttons. The
 * Animator timeline calls the public methods in order. Play fills the buttons with random choices,
 * the VO methods play dialog and show the buttons, and each pick stores a prefab in
 * GameManager.selectedProps. IntroComplete starts the level and destroys this object.
 * _currentPropSelectionIndex is shared state that advances once per pick, and UIImages,
 * _availablePropChoices and _availablePropChoicePrefabs are matched by index.
 */
using UnityEngine;
using Bombe;
using Fabric;
using UnityEngine.UI;

public class IntroCutscene : MonoBehaviour
{
	public GameObject	m_bubbles;
	public Button 		m_btnSkipCutscene;
	
	public string[] 	m_VOBeforeProp1Selection;
	public string[] 	m_VODuringProp1Selection;
	public string[] 	m_VOBeforeProp2Selection;
	public string[] 	m_VODuringProp2Selection;
	public string[] 	m_VOAfterProp2Selection;
	public PropManager.PropType[] m_applicableProps;

	public GameObject[] _availablePropChoicePrefabs;
	public SpriteRenderer[] UIImages;
	public GameObject m_uiSelectedParticlePrefab;
	
	// refs
	private PropManager.PropType[]	_availablePropChoices;  // 1:1 array mapping with then _availablePropChoicePrefabs
	/// <summary>
	/// Slot in GameManager.selectedProps that the next pick fills; it goes 0 for the first pick and
	/// 1 for the second.
	/// </summary>
	private int 					_currentPropSelectionIndex;
	protected Animator _animator;
	/// <summary>
	/// Added at runtime in Awake and used to run the delayed Sequence objects for the button
	/// animations.
	/// </summary>
	private Script _script;
	private bool _isIntroPlaying;
	private SignalConnection _introVOConnection;
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	private void Awake()
	{
		// NOTE: We're using GameManagers variable in case we are starting the game in Play Test mode. This will carry over the correct
		// prop catalog we want to use for the intro.
		m_applicableProps = GameManager.Instance.m_applicableProps;
		
		// m_applicableProps was taken from GameManager just above, so any Inspector value is
		// replaced.
		_animator = GetComponent<Animator>();
		_script = gameObject.AddComponent<Script>();
		GlobalSettings.m_playingIntro = false;
		
		if( m_btnSkipCutscene != null )
		{
			m_btnSkipCutscene.gameObject.SetActive( false );
		}
	}
	
	private void Start()
	{
	}
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------
	
	public void SelectButton(int nIndex)
	{
		// Each UIImage's parent holds that bubble's Button and Animator.
		var btnToSelect = UIImages[nIndex].transform.parent.gameObject.GetComponent<Button>();
		for(var nBtnIndex = 0; nBtnIndex < UIImages.Length; nBtnIndex++)
		{
			if(nBtnIndex != nIndex)
			{
				var animator = UIImages[nBtnIndex].transform.parent.gameObject.GetComponent<Animator>();
				animator.SetBool("Highlighted", false);
			}
		}
		btnToSelect.Select();
		btnToSelect.GetComponent<Animator>().SetBool("Highlighted", true);
	}
	
	public void Play()
	{
		Debug.Log("IntroCutscene::PlayIntro() ");
		// Picks the choices and sets the button sprites before the first Animator state, so the
		// buttons are ready when they are shown.
		UpdateUIPropImages();
		_animator.Play( "IntroStart" );
		EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop");
		GlobalSettings.m_playingIntro = true;
		_isIntroPlaying = true;
	}

	private void Update()
	{
	}

	public void ActivateBubbles()
	{
		m_bubbles.SetActive( true );
	}
	
	public void SetAvailablePropChoices()
	{ 
		Debug.Log("IntroCutscene::SetAvailablePropChoices() ");

		// With no catalog, three props come from PropManager.GetNextProp instead.
		if(m_applicableProps == null || m_applicableProps.Length == 0)
		{
			// set _availablePropChoices array
			_availablePropChoices = new PropManager.PropType[3];
			_availablePropChoicePrefabs = new GameObject[3];
			for( var i = 0; i < _availablePropChoices.Length; ++i )
			{
				_availablePropChoices[i] = PropManager.GetNextProp();
				
				// set the prefabs array
				_availablePropChoicePrefabs[i] = PropManager.GetPropPrefab( _availablePropChoices[i] );
			}
		}
		else
		{
			// Pick 3 of the m_applicableProps, randomly
			PropManager.RandomizePropListArray(m_applicableProps);
			// Both arrays are always three long, matching the three buttons that
			// UpdateUIPropImages fills.
			_availablePropChoices = new PropManager.PropType[3];
			_availablePropChoicePrefabs = new GameObject[3];
			for( var i = 0; i < _availablePropChoicePrefabs.Length; ++i )
			{
				// The modulo repeats the catalog when it holds fewer than three props; with two
				// shuffled props [A, B] the choices are A, B, A.
				_availablePropChoices[i] = m_applicableProps[i % m_applicableProps.Length];
				_availablePropChoicePrefabs[i] = PropManager.GetPropPrefab( _availablePropChoices[i] );
			}
		}
	}
	
	public void PlayIntroVO()
	{
		Debug.Log("IntroCutscene::PlayIntroVO() ");
		
		if( m_btnSkipCutscene != null )
		{
			// The skip button is shown only if this level's cutscene was seen before.
			m_btnSkipCutscene.gameObject.SetActive( GlobalSettings.m_gameInfo.m_seenLevelCutscene[ GlobalSettings.level._ ] );
			m_btnSkipCutscene.onClick.AddListener( IntroVOCompleteHandler );
		}
		
		GameManager.Instance.m_levelManager.PlayBGM();
		AudioManager.Instance.PlayDoryDialogSequence(m_VOBeforeProp1Selection);
		// The connection is kept so the skip path can dispose it; otherwise the one-shot handler
		// would still fire when the VO ends.
		_introVOConnection = AudioManager.Instance.VOSequenceCompleteSignal.Connect( IntroVOCompleteHandler ).Once();
	}
	
	/// <summary>
	/// Runs either when the VO sequence ends or when the skip button is clicked, and in both cases
	/// moves the Animator past the intro VO.
	/// </summary>
	public void IntroVOCompleteHandler()
	{
		Debug.Log("IntroCutscene::IntroVOCompleteHandler() ");
		_isIntroPlaying = false;
		_introVOConnection.Dispose();
		_animator.SetTrigger("IntroVOComplete");
		// Stops each intro VO event, which matters when the intro was skipped part way through.
		foreach(var eventName in m_VOBeforeProp1Selection)
		{
			EventManager.Instance.PostEvent(eventName, EventAction.StopSound);
		}
		
		if( m_btnSkipCutscene != null )
		{
			// Removes the listener so later clicks cannot run the handler again after the
			// connection is gone.
			m_btnSkipCutscene.onClick.RemoveListener( IntroVOCompleteHandler );
			m_btnSkipCutscene.gameObject.SetActive( false );
		}
	}
	
	public void PlayVODuringProp1Selection()
	{
		Debug.LogFormat("IntroCutscene::PlayVODuringProp1Selection() ");
		AudioManager.Instance.PlayDoryDialogSequence(m_VODuringProp1Selection);
		
		ShowUIButtons();

		UIImages[0].transform.parent.gameObject.GetComponent<Button>().Select();
	}
	
	public void PlayVOBeforeProp2Selection()
	{
		Debug.Log("IntroCutscene::PlayVOBeforeProp2Selection() ");
		AudioManager.Instance.PlayDoryDialogSequence(m_VOBeforeProp2Selection);
	}
	
	public void PlayVODuringProp2Selection()
	{	
		Debug.Log("IntroCutscene::PlayVODuringProp2Selection() ");
		ShowUIButtons();

		AudioManager.Instance.PlayDoryDialogSequence(m_VODuringProp2Selection, false);
	}

	public void ShowUIButtons()
	{
		var seq = new Sequence();
		for(int i = 0; i < UIImages.Length; ++i)
		{
			// The loop variable is copied because the lambda runs later, when i would already
			// equal UIImages.Length.
			var currIndex = i;
			// Each delay comes before its button's show, so three buttons appear at 0.3, 0.6 and
			// 0.9 seconds.
			seq.Add(new Delay(0.3f));
			seq.Add(new CallFunction(()=>
				{
					EventManager.Instance.PostEvent("SFX/UI/PropSelectSpawn");
					UIImages[currIndex].transform.parent.GetComponent<Animator>().SetTrigger("Show");
				}));
		}
		_script.Run(seq);
	}
	
	public void PlayVOAfterProp2Selection()
	{
		AudioManager.Instance.PlayDoryDialogSequence(m_VOAfterProp2Selection);
	}
	
	public void UpdateUIPropImages()
	{	
		Debug.Log("IntroCutscene::UpdateUIPropImages() ");
		SetAvailablePropChoices();
		
		// Assumes at least three UIImages, matching the three-element choice arrays.
		for(int i = 0; i < 3; ++i)
		{
			var btn = UIImages[i].transform.parent.GetComponent<Button>();
			// Clears listeners left over from an earlier round before adding the new one.
			btn.onClick.RemoveAllListeners();
			UIImages[i].sprite = _availablePropChoicePrefabs[i].GetComponent<SpriteRenderer>().sprite;
			// A per-iteration copy of the index, so each button reports its own choice.
			var choice = i;
			btn.onClick.AddListener(() =>
			{
				// The click does nothing while UIUtils.IsPointerOverUIObject reports true.
				if(UIUtils.IsPointerOverUIObject()) return;
				
				// Pop button animation
				btn.GetComponent<Animator>().SetTrigger("Pop");

				// The other bubbles are hidden in turn; picking choice 1 hides bubble 0 at 0.1
				// seconds and bubble 2 at 0.2 seconds.
				var seq = new Sequence();
				for(int j = 0; j < UIImages.Length; ++j)
				{
					if(j != choice)
					{
						var bubbleIndex = j;
						// Stagger with delay
						seq.Add(new Delay(0.1f));
						seq.Add(new CallFunction(()=>
						{
							UIImages[bubbleIndex].transform.parent.GetComponent<Animator>().SetTrigger("Hide");
						}));
					}
				}
				_script.Run(seq);
				
				// The enum comes from the same index whose prefab gave the button its sprite.
				PropSelected(_availablePropChoices[choice]);
			});
		}
	}
	
	public void PropSelected( PropManager.PropType propType )
	{
		Debug.Log("IntroCutscene::PropSelected() " + propType.ToString() );
		// The prefab is stored in GameManager so the outro cutscenes can read it later.
		GameManager.Instance.selectedProps[_currentPropSelectionIndex] = PropManager.GetPropPrefab( propType );

		// Play prop selection button sound
		EventManager.Instance.PostEvent("SFX/UI/PropSelectButton");

		// Remove button callbacks so we can't tap them multiple times
		for(int i = 0; i < 3; ++i)
		{
			var btn = UIImages[i].transform.parent.GetComponent<Button>();
			btn.onClick.RemoveAllListeners();
		}
		
		// Moves to the next slot, so the second pick lands in index 1.
		_currentPropSelectionIndex++;
		
		// NOTE: Should just call the method rather then setting animation triggers
		_animator.SetTrigger( "ShowUI" );
	}
	
	public void IntroComplete()
	{
		Debug.Log("IntroCutscene::IntroComplete() ");
		GameManager.Instance.m_levelManager.StartGame();
		
		GlobalSettings.m_playingIntro = false;
		// Records that this level's cutscene was seen, which lets PlayIntroVO show the skip button
		// next time.
		GlobalSettings.m_gameInfo.m_seenLevelCutscene[ GlobalSettings.level._ ] = true;
		GlobalSettings.m_gameInfo.SaveData();
		
		EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop",EventAction.StopSound);
		EventManager.Instance.PostEvent(GameManager.Instance.m_levelManager.m_ambienceEventName);

		// The cutscene object removes itself once the game has started.
		Destroy( gameObject );
	}
}
