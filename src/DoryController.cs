using UnityEngine;
using System.Collections.Generic;
using Fabric;

public class DoryController : Singleton<DoryController>
{
	#region Public Vars
	public float m_speed = 5.5f;
	public float m_debugSpeed = 15.0f;	// Speed while holding down the shift key on the desktop.
	public string m_doryDiedFabricEvent;
	public Bombe.Signal m_sigDoryHit = new Bombe.Signal();
    public Bombe.Signal doryFellOffScreenEdgeSignal = new Bombe.Signal();
	public Bombe.Signal<bool> speedBoostSignal = new Bombe.Signal<bool>();
	public Bombe.Signal firstTouchCompleteSignal = new Bombe.Signal();
	public ParticleSystem m_bubblesLostParticles;
	#endregion

	#region Fields
	private bool _isUserControlled = true;
	private Rigidbody2D _rb;
	private Animator _anim;
	private Transform _doryYAxisPivot;
	private Transform _doryModelPivot;

	private bool _isMouseOver = false;
	private bool _isShiftKeyDown = false;

	private float _defaultSpeed = 5.5f;

	private bool _isInvincible;
	private float _invincibleTimer;

	private bool _firstTouchComplete = false;

	private float _idleStartTime = 0;

	private int _resetRotationTweenXID = -1;
	private int _resetRotationTweenYID = -1;

	private bool _isResettingRotation = false;

	private Vector3 _doryTargetPosition;
	private Vector3 _doryActualTargetPosition;

	private float _idleDelayTimeBeforeRotationReset = 0.15f;

	#endregion

	#region MonoBehaviours
	void Awake()
	{
		_rb = GetComponent<Rigidbody2D>();
		_anim = GetComponentInChildren<Animator>();
		_doryYAxisPivot = transform.Find("DoryYAxisPivot");
		_doryModelPivot = _doryYAxisPivot.Find("DoryAnimator");

		_defaultSpeed = m_speed;

		_doryActualTargetPosition = _doryTargetPosition = transform.position;
	}

	void Start()
	{
		SetIsUserControlled( false );
	}

	#endregion


	#region Public Methods
	public void HideDory() { _doryModelPivot.gameObject.SetActive( false ); }
	
	public void ShowDory() { _doryModelPivot.gameObject.SetActive( true ); }
	
	public void PauseAnimator() { _anim.speed = 0; }
	
	public void UnpauseAnimator() { _anim.speed = 1; }

	public void ResetSpeed() { m_speed = _defaultSpeed; }

	public Animator animator { get { return _anim; } }

	public bool firstTouchComplete { get { return _firstTouchComplete; } }
	
	public void SetAnimationTrigger( string s ) 
	{
		_anim.SetTrigger( s ); 
	}
	
	void OnCollisionEnter2D( Collision2D c )
	{
        if (_isInvincible)
        {
            return;
        }

		if (c.gameObject.tag == "Environment")
		{
			EventManager.Instance.PostEvent("SFX/NPC/DoryImpact");
			_anim.SetTrigger("GetHit");
			SetIsUserControlled(false);
			LeanTween.delayedCall(0.25f, DoryHitAniCompleteHandler);
		}

	}

    void OnTriggerExit2D(Collider2D c)
    {
        if (_isInvincible)
        {
            return;
        }
        if( c.tag == "ScreenBoundary" && Time.timeSinceLevelLoad > 3)
        {
            doryFellOffScreenEdgeSignal.Emit();
        }
    }

	public void LoseBubbles( int quantity = 3 )
	{
		EventManager.Instance.PostEvent("SFX/Collectibles/LoseBubbles");
		ScoreManager.Instance.AnimateScoreAdjustment( -quantity );
		m_bubblesLostParticles.Play();
	}

	public void DoryHitAniCompleteHandler()
	{
		_rb.velocity = new Vector2( -_rb.velocity.x, -_rb.velocity.y);
		SetIsUserControlled( true );
	}

	public void DoryDied()
	{
		// Hack: This is an incomplete solution. Currently in the ScrollerLevel, when left panel triggers are hit, 
		// Dory dies but actually should respawn at the left panel's alternate spawn position. This is a temporary hack to 
		// Ensure that Dory always spawns at a safe spot.
		if ( GameManager.Instance.m_currentGameType == GameManager.GameType.Scroller )
		{
			EnableInvincibility( 0.5f );
            ScrollingCameraManager.Instance.ResetToCheckpoint();
			ScoreManager.Instance.DoryDied();
		}
		else
		{
			// load the end overworld once dory died
			TransitionWithFade.transitionWithFade("TitleScene", Color.clear, Color.black, 1.5f);
			this.gameObject.SetActive ( false );
		}

		EventManager.Instance.PostEvent( m_doryDiedFabricEvent );
	}

	//CurrentController handler
	public void OnCurrentEnterExit(bool isEnter, bool doTumbleAnim = true)
	{
		speedBoostSignal.Emit( isEnter );
        if (doTumbleAnim)
        {
            _anim.SetInteger("CurrentsRandomIndex", Random.Range(0, 2));
        }
        else
        {
            _anim.SetInteger("CurrentsRandomIndex", 1);
        }
		_anim.SetBool("SpeedBoost", isEnter);
	}

	public void EnableInvincibility( float duration = 0.5f )
	{
		_invincibleTimer = duration;
		_isInvincible = true;
	}

	private void FlickerDory()
	{
		Debug.Log("DoryController::FlickerDory() ");
	}

	private void DisableInvincibility()
	{
		_isInvincible = false;
	}

	void FixedUpdate()
	{
		if ( _isInvincible)
		{
			_invincibleTimer -=  Time.fixedDeltaTime;
			if( _invincibleTimer <= 0 )
			{
				DisableInvincibility();
			}
		}


		if ( !_isUserControlled || _isMouseOver) 
		{
			return;
		}

		// Hack to prevent projection mapping error
		if ( _doryModelPivot.transform.localEulerAngles.y != 0 )
		{
			_doryModelPivot.transform.SetLocalEulerAnglesY( 0 );
		}

		Vector3 dir = Vector3.zero;

		dir = GetScreenInput();

		if ( !_firstTouchComplete)
		{
			if ( dir != Vector3.zero )
			{
				FirstTouchComplete();
			}
		}
		else
		{
			// kickoff checking if the user is active
			if ( dir != Vector3.zero)
			{
				GameManager.Instance. m_levelManager.checkIdle = true;
			}

			UpdateMovement( dir );
		}
	}

	public void UpdateMovement( Vector3 dir )
	{
		if ( Input.GetKey( KeyCode.LeftShift ))
		{
			_isShiftKeyDown = true;
		}
		else
		{
			_isShiftKeyDown = false;
		}
		
		if ( dir.magnitude > 0 )
		{
			// Cancel X/YAxis rotation complete if its still running and its awaiting input
			if ( _isResettingRotation )
			{
				LeanTween.cancel( _resetRotationTweenXID );
				LeanTween.cancel( _resetRotationTweenYID );
				StandardRotationCompleteHandler();
			}
			_idleStartTime = 0;
			_rb.AddForce( (Vector2)(dir.normalized * ( _isShiftKeyDown ? m_debugSpeed : m_speed)));
		}
		else if ( _rb.velocity.magnitude <= .2 )
		{
			HandleUserIdle();
		}
		
		if ( _rb.velocity.magnitude > 0 )
		{
			if ( _rb.velocity.x < 0 && (!GameManager.Instance.m_levelManager.m_doryOnlySwimRight) )
			{
				// Turn anim around if necessary
				if ( _anim.GetBool("IsFacingRight") )
				{
					_anim.SetBool( "IsFacingRight", false );
					
					LeanTween.rotateY( _doryYAxisPivot.gameObject, -90.0f, 0.5f).setEase(LeanTweenType.easeOutExpo);
				}
				
				// Animate sprite
				if ( _anim.GetBool( "IsMoving") )
				{
					_doryModelPivot.SetLocalEulerAnglesX( Mathf.Atan( _rb.velocity.y/_rb.velocity.x ) * 180 / Mathf.PI );
				}
			}

			else
			{
				// Turn anim around if necessary
				if ( !_anim.GetBool("IsFacingRight") )
				{
					_anim.SetBool( "IsFacingRight", true );
					
					LeanTween.rotateY( _doryYAxisPivot.gameObject, 90.0f, 0.5f).setEase(LeanTweenType.easeOutExpo);
				}
				
				// Animate sprite
				if ( _anim.GetBool( "IsMoving") )
				{	
					_doryModelPivot.SetLocalEulerAnglesX( Mathf.Atan( _rb.velocity.y/( _rb.velocity.x < 0.0f ? -_rb.velocity.x : _rb.velocity.x) ) * -180 / Mathf.PI );
				}
			}
		}
		
		//cap max velocity at m_speed
		float mag = _rb.velocity.magnitude;
		if ( mag > m_speed )
		{
			_rb.velocity *= m_speed / mag;
		}
		
		// Hack: This Ugly to handle blending from Idle - Walk anim 
		// speed 0 = idle
		// 0> < m_speed / 10 FlapSlow
		// >= m_speed / 10 FlapFast
		
		// stop flapping if basically stopped
		if ( mag < m_speed/10 && _anim.GetBool( "IsMoving"))
		{
			LeanTween.rotateX( _doryModelPivot.gameObject, 0, 0.5f ).setEase( LeanTweenType.easeOutExpo );
			
			_anim.SetBool( "IsMoving", false);
		}
		else if ( mag > m_speed/10 && !_anim.GetBool( "IsMoving") )
		{
			_anim.SetBool( "IsMoving", true );
		}
	}
	
	private void HandleUserIdle()
	{
		if ( _idleStartTime == 0 )
		{
			_idleStartTime = Time.time;
		}
		else
		{
			// Don't reset rotation if we are attaining momentum anyway
			if ( !_isResettingRotation && _doryModelPivot.gameObject.transform.eulerAngles.x != 0 )
			{
				if ( Time.time - _idleStartTime >= _idleDelayTimeBeforeRotationReset )
				{
					ForceStandardRotation( _anim.GetBool("IsFacingRight") );
				}
			}
		}
	}
	
	public void ForceStandardRotation( bool faceRight = true, bool isMoving = false, float rotateDuration = 0.5f )
	{
		if ( _isResettingRotation )
			return;

		_isResettingRotation = true;
		
		// Note: This will force Dory to face the specified direction!
		_anim.SetBool( "IsFacingRight", faceRight );
		_anim.SetBool( "IsMoving", isMoving );		
		
		_resetRotationTweenYID = LeanTween.rotateY( _doryYAxisPivot.gameObject, faceRight ? 90.0f : 270, rotateDuration).setEase(LeanTweenType.easeOutExpo).id;
		_resetRotationTweenXID = LeanTween.rotateX( _doryModelPivot.gameObject, 0, rotateDuration).setEase( LeanTweenType.easeOutExpo ).setOnComplete( StandardRotationCompleteHandler ).id;
	}
	
	private void StandardRotationCompleteHandler()
	{
		_isResettingRotation = false;
		_resetRotationTweenXID = -1;		
		_resetRotationTweenYID = -1;		
	}
	
	void OnMouseEnter()
	{
		// ignore mouse input if our mouse is over dory
		_isMouseOver = true;
	}
	
	void OnMouseExit()
	{
		// listen for mouse input again
		_isMouseOver = false;
	}

	public void SetIsUserControlled( bool isUserControlled )
	{
		_isUserControlled = isUserControlled;
		
		_anim.SetBool( "IsUserControlled", isUserControlled);
	}

	private void FirstTouchComplete()
	{
		_firstTouchComplete = true;

		LeanTween.cancel( gameObject );
		
		firstTouchCompleteSignal.Emit();
	}

	#endregion

	#region Input

	// get position of screen touch/click relative to dory
	private Vector3 GetScreenInput()
	{
		Vector3 dir = Vector3.zero;
		
		if( Input.GetMouseButton( 0 ) )
		{
			dir = Input.mousePosition - Camera.main.WorldToScreenPoint( transform.position );
			dir.z = 0;

			dir.x /=  Screen.width;
			dir.y /= Screen.height;
		}
		
		return dir;
	}

	// for simulator get input based on horizontal/vertical input axis
	private Vector3 GetJoystickInput()
	{
		Vector3 dir = Vector3.zero;
		
		dir.x = Input.GetAxis("Horizontal");
		dir.y = Input.GetAxis("Vertical");

		if ( dir != Vector3.zero )
		{
			// the distance to move past screen bounds edge
			Camera targetCamera = Camera.main;
			Plane [] cameraPlanes = GeometryUtility.CalculateFrustumPlanes( targetCamera );
			Ray targetRay = new Ray( transform.position, dir.normalized );
			
			float distance;
			float minimum = float.MaxValue;
			int hitIndex = 0;
			int i = 0;
			bool isHit = false;
			
			List<int> validHits = new List<int>();
			
			// find plane in direction user is based on screen positions, then set point to project towards
			// pick the closest  plane
			for( i = 0; i < cameraPlanes.Length; i++ )
			{
				if ( cameraPlanes[i].Raycast( targetRay, out distance ) )
				{
					if ( distance < minimum )
					{
						minimum = distance;
						hitIndex = i;
					}
					
					isHit = true;
					
					validHits.Add( i );
				}
			}
			
			// when we are close to a bounds, move in only the direction we are moving to avoid straining the projection mapping
			if ( !isHit )
			{
				dir = Vector3.zero;			
			}
			else if ( minimum < 3 )
			{
				if ( hitIndex == 0)
				{
					// left
					if ( !validHits.Contains( 1 ) )
					{	
						dir = Vector3.zero;
					}
				}
				else if ( hitIndex == 1)
				{
					// right
					if ( !validHits.Contains( 0 ) )
					{	
						dir = Vector3.zero;
					}
				}
				else if ( hitIndex == 2)
				{
					// bottom
					if ( !validHits.Contains( 3 ) )
					{
						dir = Vector3.zero;
					}
				}
				else if ( hitIndex == 3)
				{
					// top
					if ( !validHits.Contains( 2 ) )
					{	
						dir = Vector3.zero;
					}
				}
			}
			
			_doryTargetPosition = targetRay.GetPoint( minimum );
		}

		return dir;
	}
	#endregion
}
