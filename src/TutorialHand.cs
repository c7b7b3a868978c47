using UnityEngine;
using Bombe;
using lannevan;

public class TutorialHand : MonoBehaviour
{
	public RectTransform m_target;

	public Sequence m_mainSequence { get; private set; }
	
	public float m_fadeDuration = 1.0f;
	public float m_clickDuration = 0.1f;
	public float m_showAlpha = 1.0f;

	public CanvasGroup m_canvasGroup;

	bool _init = false;

	public TutorialHand()
	{
		m_mainSequence = new Sequence();
	}

	// Use this for initialization
	void Awake ()
	{
		Canvas myCanvas = GetComponentInParent<Canvas>();
		myCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		myCanvas.sortingLayerName = "UI";
		myCanvas.worldCamera = Camera.main;

	}
	
	void Start()
	{
		// If we weren't assigned a manual rect transform, then use the one on the gameobject
		if (m_target == null)
		{
			m_target = GetComponent<RectTransform>();
		}
		
		// Optional. Could have a sprite renderer or any other type of renderer
		if( m_canvasGroup == null)
		{
			m_canvasGroup = GetComponent<CanvasGroup>();
			if (m_canvasGroup != null)
			{
				m_canvasGroup.alpha = 0;
			}
		}
		
		// Record that we've initialized for sanity checks
		_init = true;
	}

	private void Initialize()
	{
		if( !_init)
		{
			// If we weren't assigned a manual rect transform, then use the one on the gameobject
			if (m_target == null)
			{
				m_target = GetComponent<RectTransform>();
			}
			
			// Optional. Could have a sprite renderer or any other type of renderer
			if( m_canvasGroup == null)
			{
				m_canvasGroup = GetComponent<CanvasGroup>();
				if (m_canvasGroup != null)
				{
					m_canvasGroup.alpha = 0;
				}
			}
			
			// Record that we've initialized for sanity checks
			_init = true;
		}
	}

	/// <summary>
	/// Add a delay to the current list of actions behing perfromed by the hand script
	/// </summary>
	/// <param name="time">How long to wait for.</param>
	public TutorialHand AddDelay( float time )
	{
		Initialize();

		IAction delay = new Delay( time);
		m_mainSequence.Add( delay );
		
		return this;
	}

	/// <summary>
	/// Move the hand to the specified position over specified time using specified easing
	/// </summary>
	/// <param name="position">The position to move to. NOTE: X and Y are treated as screen coordinates. Not world coordinates</param>
	/// <param name="duration">Duration in seconds</param>
	/// <param name="easeType">Ease type.</param>
	public TutorialHand MoveTo( Vector2 position, float duration = 0.5f, EaseFunction easeType = null)
	{
		Initialize();
		
		// Since we're using normalized positioning, we need to subtrach a normal position from our desired position to get the right position
		IAction move = new MoveTo(m_target, position.x - Camera.main.pixelWidth / 2, position.y - Camera.main.pixelHeight / 2, duration, easeType); 
		m_mainSequence.Add( move );
		
		return this;
	}

	/// <summary>
	/// Move the hand to the specified gameObject over specified time using specified easing
	/// </summary>
	/// <param name="obj">The gameobject to move to.</param>
	/// <param name="duration">Duration in seconds</param>
	/// <param name="easeType">Ease type.</param>
	public TutorialHand MoveTo( GameObject obj, float duration = 0.5f, EaseFunction easeType = null)
	{
		Initialize();

		Vector3 point = Camera.main.WorldToScreenPoint(obj.GetComponent<Transform>().position);
		MoveTo(new Vector2(point.x, point.y), duration, easeType);
		
		return this;
	}

	/// <summary>
	/// Moves by the specified amount during the time & using the specified easing
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="time">Time.</param>
	/// <param name="ease">Ease.</param>
	public TutorialHand MoveBy(Vector2 amount, float time, EaseFunction ease = null)
	{
		m_mainSequence.Add( new MoveBy( m_target, amount.x, amount.y, time, ease ) );
		return this;
	}

	/// <summary>
	/// Adds the animation that represents the hand scaling down
	/// </summary>
	/// <param name="time">How long the scale should take.</param>
	public TutorialHand MouseDown( float? time = null )
	{
		Initialize();

		float finalTime = time != null ? ((float)time) : m_clickDuration;

		IAction scale = new ScaleTo(m_target, 0.75f, 0.75f, finalTime, Ease.QuadOut);
		m_mainSequence.Add( scale );
		
		return this;
	}

	/// <summary>
	/// Adds the animation that represents the hand scaling up
	/// </summary>
	/// <param name="time">How long the scale should take.</param>
	public TutorialHand MouseUp( float? time = null )
	{
		Initialize();
		
		float finalTime = time != null ? ((float)time) : m_clickDuration;
		
		IAction scale = new ScaleTo(m_target, 1.0f, 1.0f, finalTime, Ease.QuadOut);
		m_mainSequence.Add( scale );
		
		return this;
	}

	public TutorialHand Click()
	{
		MouseDown();
		MouseUp();
		return this;
	}


	public TutorialHand DoubleClick(float delayBetween = 0)
	{
		MouseDown( m_clickDuration * 0.75f);
		MouseUp( m_clickDuration * 0.75f);
		
		if (delayBetween > 0)
		{
			AddDelay(delayBetween);
		}
		
		MouseDown( m_clickDuration * 0.75f);
		MouseUp( m_clickDuration * 0.75f);
		
		return this;
	}

	public TutorialHand Show()
	{
		Initialize();

		// If we don't have a canvas group, then just fade the target graphic
		IAction fade = null;
		if( m_canvasGroup == null )
		{
			fade = new AlphaTo(m_target, m_showAlpha, m_fadeDuration);
		}
		else
		{
			fade = new AlphaTo(m_canvasGroup, m_showAlpha, m_fadeDuration);
		}
		m_mainSequence.Add( fade );

		return this;
	}

	public TutorialHand Hide()
	{
		Initialize();

		if( m_canvasGroup == null )
		{
			m_mainSequence.Add( new AlphaTo(m_target, 0, m_fadeDuration) );
		}
		else
		{
			m_mainSequence.Add( new AlphaTo(m_canvasGroup, 0, m_fadeDuration) );
		}
		return this;
	}

	public Vector2 currentPos
	{
		get { return new Vector2( m_target.position.x, m_target.position.y); }
	}

	// FUN FUNCTIONS.....
	public TutorialHand SwipeHorizontal( float distance, float swipeTime = 1.0f)
	{
		MouseDown();
		MoveBy(new Vector2(distance, 0), swipeTime, Ease.QuadIn);
		MouseUp();

		return this;
	}

	public TutorialHand RotateTo( float degrees, float time = 1.0f, EaseFunction ease = null)
	{
		m_mainSequence.Add( new RotateTo(m_target, degrees, time, ease) );

		return this;
	}

	public TutorialHand FollowTime( GameObject target, float time)
	{
		Initialize();
		m_mainSequence.Add(new Follow(target, time) );

		return this;
	}

	public TutorialHand FollowEvent( GameObject target, Follow.StopSignal stopSignal)
	{
		Initialize();
		m_mainSequence.Add(new Follow(target, stopSignal) );
		
		return this;
	}

	public Script Run()
	{
		StopAllActions();
		
		// Create a new one since the old one was destroyed
		Script seq = gameObject.AddComponent<Script>().DestroyOnComplete();
		seq.Run( m_mainSequence );

		// Setup another seq for future actions
		m_mainSequence = new Sequence();

		return seq;
	}

	public TutorialHand StopAllActions()
	{
		// Stop all actions in case the we're sending actions to this tutorialhand before it is finished
		Script[] runningScripts = GetComponents<Script>();
		int scriptCount = runningScripts.Length;
		while( scriptCount-- > 0 )
		{
			runningScripts[scriptCount].StopAll();
			Destroy( runningScripts[scriptCount]);
		}

		return this;
	}
}
