/*
 * Turns pointer input on a UI Selectable into move, down, up and swipe signals. OnPointerDown
 * records the start point and arms tracking. While armed, Update polls the first touch or the
 * mouse and emits moves. OnPointerUp emits up and checks for a final swipe, unless Update saw the
 * release first and checked it. All three share the start point and the armed flag, which a swipe or
 * a release clears.
 */
using Bombe;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchListener : Selectable
{
	public Signal< Vector2 > swipe;
	public Signal< Vector2 > pointerMove;
	public Signal< Vector2 > pointerDown;
	public Signal< Vector2 > pointerUp;
	
	[Tooltip("The minimum distance the cursor travels to trigger a swipe. (Based on 72 dpi, will scale accoring to screen dpi)")]
	public float m_minSwipeDistance = 50.0f;
	
	[Tooltip("Will emit a swipe when the cursor has moved the minimum distance without letting up on mouse/finger.")]
	public bool m_swipeByDistance;
	
	[Tooltip("Should we allow the user to keep their finger down on screen?")]
	public bool m_allowFingerDown;

	private Vector2 _downPosition;
	private Vector2 _prevMousePosition;
	private bool _pointerDown;
	private float _minSwipeDistance;

	public TouchListener()
	{
		swipe = new Signal< Vector2 >();
		pointerMove = new Signal< Vector2 >();
		pointerDown = new Signal< Vector2 >();
		pointerUp = new Signal< Vector2 >();
	}

	protected override void Start()
	{
		base.Start();
		// Rescales the threshold to screen pixels: at 326 dpi, 50 becomes about 226; a dpi of 0
		// (not reported) keeps it at 50.
		_minSwipeDistance = ( Screen.dpi > 0 ? Screen.dpi / 72f : 1f ) * m_minSwipeDistance;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		swipe = null;
		pointerMove = null;
		pointerDown = null;
		pointerUp = null;
	}

	public override void OnPointerDown( PointerEventData e )
	{
		base.OnPointerDown( e );
		_downPosition = e.position;
		_prevMousePosition = _downPosition;
		_pointerDown = true;
		pointerDown.Emit( _downPosition );
	}

	public void Update ()
	{
		if( _pointerDown == false )
		{
			return;
		}

		// Only the first touch is followed, and losing all touches ends tracking.
		if( Input.touchSupported )
		{
			if( Input.touchCount > 0 )
			{				
				var touch = Input.GetTouch( 0 );

				switch ( touch.phase )
				{					
					case TouchPhase.Moved:
						pointerMove.Emit( touch.position );
						
						if( m_swipeByDistance )
						{
							CheckSwipeEmit( touch.position );
						}
						break;
					case TouchPhase.Ended:
						CheckSwipeEmit( touch.position );
						_pointerDown = false;
						break;
					
				}
			}
			else
			{
				_pointerDown = false;
			}
		}
		else
		{
			if( Input.GetMouseButtonUp( 0 ) )
			{
				CheckSwipeEmit( Input.mousePosition );
				_pointerDown = false;
			}
			else
			{
				var mp = Input.mousePosition;
				var mouseVector = new Vector2( mp.x, mp.y );
				
				// Moves are emitted only when the mouse has actually moved since the last frame.
				if( mouseVector != _prevMousePosition )
				{
					pointerMove.Emit( mouseVector );
					_prevMousePosition = mouseVector;
					if( m_swipeByDistance )
					{
						CheckSwipeEmit( mouseVector );
					}
				}
			}
		}
	}
	
	public override void OnPointerUp( PointerEventData e )
	{
		base.OnPointerUp( e );
		
		pointerUp.Emit( e.position );
		
		// If Update has already ended tracking for this release, it has checked the swipe.
		if( _pointerDown == false )
		{
			return;
		}
		
		_pointerDown = false;
		CheckSwipeEmit( e.position );
	}
	
	private void CheckSwipeEmit( Vector2 lastPosition )
	{
		var upPosition = lastPosition;
		var swipeVector = upPosition - _downPosition;
		
		// Each axis is tested on its own: with a 50 pixel threshold, (40, 40) is not a swipe but
		// (60, 0) is.
		if( Mathf.Abs( swipeVector.x ) > _minSwipeDistance || Mathf.Abs( swipeVector.y ) > _minSwipeDistance )
		{
			swipe.Emit( swipeVector );
			
			// Keeping the finger down resets the start point, so a continued drag can emit further
			// swipes.
			if( m_allowFingerDown )
			{
				_downPosition = upPosition;
			}
			else
			{
				_pointerDown = false;
			}
		}		
	}
}
