/*
 * Moves the camera each physics step toward a target Transform, which is either a child of Dory or
 * a path target in the scene. Start caches both targets and Dory's target offset, then the public
 * methods switch the target or move it. FixedUpdate records the camera's move direction and eases
 * toward whichever target is current. Zoom and shake go through the Animator and PerlinShake
 * components on the same object.
 */
using System;
using UnityEngine;
using Bombe;

public class DoryCameraController : Singleton<DoryCameraController>
{ 
	//--------------------------------------
	// PLAYER VARIABLES
	//--------------------------------------

	public Transform m_currentCameraTarget;
	/// <summary>
	/// Scales Time.deltaTime to give the fraction of the remaining distance covered per step.
	/// </summary>
	public float m_cameraLerpSpeed = 1f;
	 
	/// <summary>
	/// Written each FixedUpdate as the unit direction of the camera's last step; it is a zero
	/// vector when the camera did not move.
	/// </summary>
	[HideInInspector]
	public Vector3 m_moveDirection = Vector3.zero;

	//--------------------------------------
	// PRIVATE VARIABLES
	//--------------------------------------
	
	// refs
	private Vector3 _prevPos;
	private BoxCollider2D _cameraBoundsCollider;
	private bool _bZoomedIn;
	private Animator _anim;
	private Transform _doryCameraTarget;
	private Transform _cameraPathTarget;
	/// <summary>
	/// Local position of DoryCameraTarget as authored in the prefab, read before CenterCameraOnDory
	/// resets it to zero.
	/// </summary>
	private Vector3 _cameraOffsetAboveDory;
	private PerlinShake _cameraShake;

	//--------------------------------------
	// INIT
	//--------------------------------------

	private void Start()
	{
		{
			// store reference to doryCameraTarget
			GameObject dorCamTarg = DoryController.Instance.gameObject.transform.Find("DoryCameraTarget").gameObject;
			
			if(dorCamTarg == null){
				Debug.LogError("GameObject.Find couldn't locate 'DoryCameraTarget'. Please ensure this object exists within DoryPrefab");
			}
			
			_doryCameraTarget = dorCamTarg.transform;
			// Must be read before CenterCameraOnDory below, which sets this local position to zero
			// and would lose the offset.
			_cameraOffsetAboveDory = _doryCameraTarget.localPosition;
			
			// assign to current target
			m_currentCameraTarget = _doryCameraTarget;
		}
		
		{
			// cache reference to 'PathCameraTarget' if we can find it
			GameObject pathCamTarg = GameObject.Find("PathCameraTarget");
			if( pathCamTarg != null )
			{
				_cameraPathTarget = pathCamTarg.transform;
			}
			
			// Only Scroller games fail here; other game types may run without a path target, and
			// ResumePathFollowing then sets a null target.
			if( GameManager.Instance.m_currentGameType == GameManager.GameType.Scroller && _cameraPathTarget == null )
			{
				Debug.LogError("'PathCameraTarget' not found within scene. This game object must exist for Scroller game types.");
			}
		}
		
		// Leaves Dory's target as the current one, with the target centred on Dory.
		CenterCameraOnDory();
		
		_anim = GetComponent<Animator>();
		_cameraShake = GetComponent<PerlinShake>();
		
		_cameraBoundsCollider = GetComponent<BoxCollider2D>();
		UpdateCollider();
		
		// Seeds the previous position so the first FixedUpdate gives a zero direction, not a jump
		// from the origin.
		_prevPos = transform.position;
	}
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public void CenterCameraOnDory()
	{
		// Both centring methods move the same DoryCameraTarget and differ only in the local offset
		// they give it.
		m_currentCameraTarget = _doryCameraTarget;
		m_currentCameraTarget.localPosition = Vector3.zero;
	}
	
	public void CenterCameraAboveDory()
	{
		m_currentCameraTarget = _doryCameraTarget;
		m_currentCameraTarget.localPosition = _cameraOffsetAboveDory;
	}
	
	public void ResumePathFollowing()
	{
		m_currentCameraTarget = _cameraPathTarget;
	}

	public void UpdateOrthoSize(float newSize)
	{
		Camera.main.orthographicSize = newSize;
	}

	public void UpdateCollider()
	{
	}

	public void Zoom( bool zoomIn )
	{
		_bZoomedIn = zoomIn;
		_anim.SetBool("ZoomIn",_bZoomedIn);
		
		// Moves whatever target is current at the time of the call, placing it at the stored
		// offset when zooming in and at zero when zooming out.
		m_currentCameraTarget.transform.localPosition = _bZoomedIn ? _cameraOffsetAboveDory : Vector3.zero;
	}

	//--------------------------------------
	// UPDATE
	//--------------------------------------

	private void FixedUpdate()
	{
		m_moveDirection = transform.position - _prevPos;
		m_moveDirection.Normalize();
		_prevPos = transform.position;
		
		if( m_currentCameraTarget != null )
		{
			// Time.deltaTime here gives the fixed step, so with a 0.02 step and speed 1 the camera
			// covers 2% of the gap per step and never quite reaches a moving target. A null target
			// leaves the camera where it is.
			transform.position = Vector3.Lerp( transform.position, m_currentCameraTarget.position, Time.deltaTime*m_cameraLerpSpeed );
		}
	}

	//--------------------------------------
	// SHAKE CAMERA
	//--------------------------------------
	
	public enum CameraShakeSeverity 
	{
		Light,
		Medium,
		Heavy,
	}

	public void ShakeCamera(CameraShakeSeverity severity)
	{
		// The enum's position is passed as an int, with Light 0, Medium 1 and Heavy 2. Reordering
		// the enum changes which shake plays.
		_cameraShake.PlayShake((int)severity);
	}
}
