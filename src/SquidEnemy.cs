/*
 * Drives a squid parented to the camera with two arm trigger zones. When Dory enters one zone,
 * that arm's parent slides toward local x -15, and if the cooldown allows, the opposite arm's
 * Attack trigger fires. Leaving a zone sends the parent back to x 0. Update runs the single
 * cooldown that both arms share, eases both parents toward their targets, and moves the
 * screen-edge attachment off view when Dory nears the left edge.
 */
using UnityEngine;

public class SquidEnemy : Bombe.Disposer
{
	public float m_attackCooldown = 5.0f;
	public Camera m_camera;
	public Animator m_leftArm;
	public Animator m_body;
	public Animator m_rightArm;

	/// <summary>
	/// Both arms share this cooldown flag with _currAttackCooldown, so one attack blocks the other
	/// arm too.
	/// </summary>
	private bool _canAttack = true;
	private Transform _doryTransform;
	private AttachToScreenEdge _screenEdge;
	private float _defaultXScreenEdge;
	private Transform _leftArmParent;
	private Transform _rightArmParent;
	private float _currAttackCooldown = 0;
	private float _leftTargetX = 0;
	private float _rightTargetX = 0;

	private void Awake()
	{
		// stick squid to camera
		transform.parent = m_camera.transform;
		// A zero local position pins the squid to the camera origin, so it moves with the view.
		transform.localPosition = Vector3.zero;

		_screenEdge = GetComponentInChildren< AttachToScreenEdge >( true );
		// The configured edge value is kept so that Update can restore it after pushing the
		// attachment off screen.
		_defaultXScreenEdge = _screenEdge.m_viewportDefault.x;
		_currAttackCooldown = m_attackCooldown;

		_leftArmParent = m_leftArm.transform.parent;
		_rightArmParent = m_rightArm.transform.parent;

		// Passing true also includes inactive children, so every tentacle gets an offset.
		Animator[] anims = _leftArmParent.GetComponentsInChildren< Animator >( true );
		for ( int i = 0; i < anims.Length ; i++ )
		{
			// A random offset from 0 to 1 keeps the tentacle animations from moving in lockstep.
			anims[i].SetFloat( "OffsetAnimation", Random.Range( 0, 1.0f ) );
		}

		anims = _rightArmParent.GetComponentsInChildren< Animator >( true );
		for ( int i = 0; i < anims.Length ; i++ )
		{
			anims[i].SetFloat( "OffsetAnimation", Random.Range( 0, 1.0f ) );
		}

		// Each arm's parent forwards its collision enter and exit events as signals, which drive
		// the target-x handlers below.
		Connect( _leftArmParent.GetComponent< OnCollisionEnter2DEmitSignal >().OnTriggerSignal, OnLeftArmTriggerEnter );
		Connect( _leftArmParent.GetComponent< OnCollisionExit2DEmitSignal >().OnTriggerSignal, OnLeftArmTriggerExit );

		Connect( _rightArmParent.GetComponent< OnCollisionEnter2DEmitSignal >().OnTriggerSignal, OnRightArmTriggerEnter );
		Connect( _rightArmParent.GetComponent< OnCollisionExit2DEmitSignal >().OnTriggerSignal, OnRightArmTriggerExit );
	}

	// Use this for initialization
	void Start()
	{
		_doryTransform = DoryController.Instance.transform;
	}

	// Update is called once per frame
	void Update()
	{
		if ( !_canAttack )
		{
			_currAttackCooldown -= Time.deltaTime;
			if ( _currAttackCooldown <= 0 )
			{
				// The timer resets to the full cooldown, so the next attack waits m_attackCooldown
				// seconds, 5 by default.
				_currAttackCooldown = m_attackCooldown;
				_canAttack = true;
			}
		}

		// track that dory is visible to player, and if not make the lights track off screen
		Vector3 vpPos = m_camera.WorldToViewportPoint( _doryTransform.position );
		// A viewport x below 0.25 means Dory is in the left quarter of the view. Setting -1 moves
		// the attachment one full view width to the left.
		if ( vpPos.x < 0.25f )
		{
			_screenEdge.m_viewportDefault.x = -1.0f;
		}
		else
		{
			_screenEdge.m_viewportDefault.x = _defaultXScreenEdge;
		}

		Vector3 lerpPos = _leftArmParent.transform.localPosition;
		lerpPos.x = _leftTargetX;
		// Lerp with t equal to deltaTime times 2 covers about 3% of the gap per frame at 60 fps,
		// so the arm eases in rather than snapping.
		_leftArmParent.transform.localPosition = Vector3.Lerp( _leftArmParent.transform.localPosition,
		                                                      lerpPos, Time.deltaTime * 2.0f );

		lerpPos = _rightArmParent.transform.localPosition;
		lerpPos.x = _rightTargetX;
		_rightArmParent.transform.localPosition = Vector3.Lerp( _rightArmParent.transform.localPosition,
		                                                       lerpPos, Time.deltaTime * 2.0f );
	}
	
	private void OnLeftArmTriggerEnter( GameObject targetGO )
	{
		_leftTargetX = -15.0f;

		if ( _canAttack )
		{
			_canAttack = false;

			// Entering the left zone fires the right arm's attack, and the right zone fires the
			// left arm.
			m_rightArm.SetTrigger( "Attack" );
		}
	}

	private void OnLeftArmTriggerExit( GameObject targetGO )
	{
		_leftTargetX = 0;
	}

	private void OnRightArmTriggerEnter( GameObject targetGO )
	{
		_rightTargetX = -15.0f;

		if ( _canAttack )
		{
			_canAttack = false;

			m_leftArm.SetTrigger( "Attack" );
		}
	}
	
	private void OnRightArmTriggerExit( GameObject targetGO )
	{
		_rightTargetX = 0;
	}
}
