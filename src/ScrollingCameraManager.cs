/*
 * Moves the camera of a scrolling level along CameraPathAnimator paths, sets how fast the paths
 * run from where Dory sits on screen, and rewinds camera and Dory to the last checkpoint reached.
 * Awake caches the camera targets, hooks every path's start event, routes the animated path speed
 * into all paths and registers the checkpoints. Update then advances that speed, recomputes it in
 * AdjustCameraSpeed and runs the two recovery timers that ResetToCheckpoint arms. Stop, Pause and
 * Resume switch the camera between Dory's own target and the path-driven one.
 */
using UnityEngine;

using Bombe;

public class ScrollingCameraManager : Singleton<ScrollingCameraManager>
{
	public Signal checkpointRecoveryCompleteSignal = new Signal();

	public CameraPathAnimator m_initialCameraPath;
	
	public float m_checkpointRecoverySpeed = 1.25f; // speed that the camera tracks the player while resending
	public float m_recoveryResumeOutroDelay = 3.0f; // delay time until showing transition animation after performing "rewind" animation
	/// <summary>
	/// A value at or below 0, such as the starting -1, means idle; Update counts it down only while
	/// it is positive and shows the rewind outro when it crosses zero.
	/// </summary>
	private float _recoveryResumeOutroTimer = -1;
	public float m_recoveryResumeCameraDelay = 4.0f; // delay time until resuming normal scroll gameplay after Dory has returned to checkpoint
	private float _recoveryResumeCameraTimer = -1;

	private CameraPathAnimator _currentlyPlayingPath;
	
	/// <summary>
	/// Its changed signal is connected to CameraPathSpeedChanged, which copies each new value into
	/// every path so all paths run at one speed; Update advances it each frame.
	/// </summary>
	private AnimatedFloat _currentPathSpeed = new AnimatedFloat(0);
	public float m_defaultCameraSpeed = 2.5f;
	[Tooltip("A percentage of the default camera speed to use when Dory is falling behind.")]
	[Range(0.0f,1.0f)] public float m_slowCamSpeedPercent = 0.66f;

	private GameObject _cameraContainer;
	private Transform _cameraTargetNormal;
	private Transform _cameraTargetDory;

	private ScrollingPathSwitcherTrigger[] _pathSwitcherTriggers;
	
	// track checkpoints
	public CheckpointInfo[] _checkpoints;
	private int _currentCheckpointIndex = -1;

	private CameraPathAnimator[] _checkpointRecoveryPaths;
	private int _currentRecoveryCameraPathIndex = -1;
	
	private CameraPathAnimator[] _allCameraPaths;
	
	private Disposer _disposer;
	
	/// <summary>
	/// A snapshot of what a reset restores: the path and the point on it, Dory's position and
	/// facing, plus the speed and index recorded at that moment.
	/// </summary>
	public struct CheckpointInfo {
		public CameraPathAnimator targetPath;
		public float percentAlongPath;
		public Vector3 doryPosition;
		public float cameraSpeedAtCheckpoint;
		public int checkpointIndex;
		public bool doryFacesRight;
	}

	public GameObject m_defaultCheckpoint;
	
	private bool _recovering;
	
	/// <summary>
	/// The checkpoint a reset returns to; it starts as the default made in InitializeCheckpoints
	/// and is replaced by each checkpoint reached.
	/// </summary>
	private CheckpointInfo _destinationCheckpoint;

	void Awake ()
	{
		if(m_initialCameraPath == null) {
			Debug.LogError (GetType()+"::m_initialCameraPath cannot be null");
		}
		
		// Cached so ReverseCompleteHandler can restore it after a recovery has raised it to
		// m_checkpointRecoverySpeed.
		_defaultCameraLerpSpeed = Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed;

		_currentlyPlayingPath = m_initialCameraPath;
		_cameraTargetNormal = _currentlyPlayingPath.animationObject;
		_cameraTargetDory = Singleton<DoryController>.Instance.gameObject.transform.Find("DoryCameraTarget");
		
		_cameraContainer = GameObject.Find("CameraContainerPrefab");
		
		m_rewindCameraPrefab.SetActive(false);
		
		// track camera pathing
		_allCameraPaths = GameObject.Find("CameraPaths").GetComponentsInChildren<CameraPathAnimator>();
		_checkpointRecoveryPaths = new CameraPathAnimator[_allCameraPaths.Length * 3];
		
		// setup delegates to track whenever a new path is landed on
		for(int i=0; i<_allCameraPaths.Length; i++) {
			// A C# for loop shares one variable across iterations, so each lambda gets its own
			// copy; capturing i would leave every handler reading the final value, one past the
			// array's end.
			int pathIndex = i; // for use in the lamdbas below
			
			// forwards
			_allCameraPaths[i].AnimationStartedEvent += 
				() => {
					// Goes through the property rather than the field, so each path start also
					// advances _currentRecoveryCameraPathIndex.
					m_currentlyPlayingPath = _allCameraPaths[pathIndex];
				};
		}
		
		// disposer for signals below
		_disposer = GetComponent<Disposer>() == null ? gameObject.AddComponent<Disposer>() : GetComponent<Disposer>();
		
		// setup current speed listener
		_disposer.Connect(_currentPathSpeed.changed, CameraPathSpeedChanged);
		// Assigned after the listener above is connected, so the default speed can reach every
		// path.
		currentPathSpeed = m_defaultCameraSpeed;
		
		// when Dory touchs the screen for first time, resume the camera
		Singleton<DoryController>.instance.firstTouchCompleteSignal.Connect(FirstTouchCompleteHandler);
		
		InitializeCheckpoints();
		
		// Called without includeInactive, so only triggers active at this point are collected and
		// later re-enabled by ResetPathSwitcherTriggers.
		_pathSwitcherTriggers = GetComponentsInChildren<ScrollingPathSwitcherTrigger>();
	}
	
	public void Update() {
		_currentPathSpeed.Update(Time.deltaTime);
		// Overwrites currentPathSpeed every frame unless StopCamera has cleared _adjustSpeed.
		AdjustCameraSpeed();
		
		// handle recovery outro after our score ticks down
		if(_recoveryResumeOutroTimer >0) {
			_recoveryResumeOutroTimer -= Time.deltaTime;
			
			if(_recoveryResumeOutroTimer <=0) {
				ShowRewindOutro();
			}
		}
		
		if(_recoveryResumeCameraTimer >0) {
			_recoveryResumeCameraTimer -= Time.deltaTime;
			
			if(_recoveryResumeCameraTimer <=0) {
				ReverseCompleteHandler();
			}
		}
	}
	
	public CameraPathAnimator m_currentlyPlayingPath {
		get {
			return _currentlyPlayingPath;
		}
		set {
			// Each assignment through the property, from a path start event or a
			// ScrollingPathSwitcherTrigger, bumps this counter; methods that set
			// _currentlyPlayingPath directly do not.
			_currentRecoveryCameraPathIndex++;
			_currentlyPlayingPath = value;
		}
	}
	
	private bool _adjustSpeed = true;
	/// <summary>
	/// Chooses a path speed from Dory's viewport position on each axis where the input is at least
	/// 0.4. Moving right, x at 0.4 or more speeds up, 0.6 or more triples the multiplier, and 0.3
	/// or less slows down. Moving left mirrors this at 0.6, 0.4 and 0.7, and y works the same way.
	/// Acceleration is tested first, so it wins when one axis asks for more speed and the other for
	/// less.
	/// </summary>
	private void AdjustCameraSpeed() {
		if(!_adjustSpeed) return;
		
		Vector3 doryViewportPos = Camera.main.WorldToViewportPoint(Singleton<DoryController>.Instance.transform.position);
		Vector3 inputVector = Singleton<DoryCameraController>.Instance.m_moveDirection;
		
		var minimumViewportPadding = 0.6f;
		var heavyAccelerateViewportPadding = 0.4f;
		var tooFarBehindViewportPadding = 0.3f;
		
		var accelerateMultiplier = 1.0f;
		var maxAccleration = 3.0f;
		
		bool accelerate = false;
		bool decelerate = false;
		
		float xInputAbs = (inputVector.x < 0) ? -inputVector.x : inputVector.x;
		float yInputAbs = (inputVector.y < 0) ? -inputVector.y : inputVector.y;
		
		// track directional movement
		if(xInputAbs >= 0.4f) {
			if(inputVector.x > 0) {
				
				// close to front of screen, increase speed
				if(doryViewportPos.x >= 1-minimumViewportPadding) {
					accelerate = true;
					
					// really close to front of screen, increase to max speed
					if(doryViewportPos.x >= 1-heavyAccelerateViewportPadding) accelerateMultiplier = maxAccleration;
				}
				else
				// too close to back of screen, decrease speed
				if(doryViewportPos.x <= tooFarBehindViewportPadding) {
					decelerate = true;
				}
			}
			else {
				if(doryViewportPos.x <= minimumViewportPadding) {
					accelerate = true;
					
					// really close to front of screen, increase to max speed
					if(doryViewportPos.x <= heavyAccelerateViewportPadding) accelerateMultiplier = maxAccleration;
				}
				else
				if(doryViewportPos.x >= 1-tooFarBehindViewportPadding) {
					decelerate = true;
				}	
			}
		}
		if(yInputAbs >= 0.4f) {
			if(inputVector.y > 0) {
				if(doryViewportPos.y >= 1-minimumViewportPadding) {
					accelerate = true;
					
					// really close to front of screen, increase to max speed   
					if(doryViewportPos.y >= 1-heavyAccelerateViewportPadding) accelerateMultiplier = maxAccleration;
				}
				else
				if(doryViewportPos.y <= tooFarBehindViewportPadding) {
					decelerate = true;
				}
			}
			else {
				if(doryViewportPos.y <= minimumViewportPadding) {
					accelerate = true;
					
					// really close to front of screen, increase to max speed    
					if(doryViewportPos.y <= heavyAccelerateViewportPadding)
					accelerateMultiplier = maxAccleration;
				}
				else
				if(doryViewportPos.y >= 1-tooFarBehindViewportPadding) {
					decelerate = true;
				}
			}
		}
		
		if(accelerate) {
			var velocity = Singleton<DoryController>.Instance.GetComponent<Rigidbody2D>().velocity;
			var xVelocityAbsolute = (velocity.x < 0) ? -velocity.x : velocity.x;
			var yVelocityAbsolute = (velocity.y < 0) ? -velocity.y : velocity.y;
			
			// Uses half the sum of Dory's absolute velocity components: velocity (4, -2) with the
			// tripled multiplier gives (4 + 2) * 0.5 * 3 = 9, while (1, 1) without it gives 1 and
			// is raised to the default 2.5.
			var accelerationSpeed = (xVelocityAbsolute + yVelocityAbsolute) * 0.5f * accelerateMultiplier;
			currentPathSpeed = (accelerationSpeed <= m_defaultCameraSpeed) ? m_defaultCameraSpeed : accelerationSpeed;
		}
		else
		if(decelerate) {
			// With the defaults this is 2.5 * 0.66 = 1.65.
			currentPathSpeed = m_defaultCameraSpeed * m_slowCamSpeedPercent;
		}
		else {
			currentPathSpeed = m_defaultCameraSpeed;
		}
	}
	
	public float currentPathSpeed {
		get {
			return _currentPathSpeed._;
		}
		set {
			_currentPathSpeed._ = value;
		}
	}
	
	private void CameraPathSpeedChanged(float newVal, float oldVal) {
		for(int i=0; i< _allCameraPaths.Length; i++) {
			_allCameraPaths[i].pathSpeed = newVal;
		}
	}
	
	public void SetDefaultCameraSpeed(float newSpeed) {
		m_defaultCameraSpeed = newSpeed;
	}
	
	private float _defaultCameraLerpSpeed;
	public float m_debugCameraSeekPosition;
	
	public void Begin() {
		_currentlyPlayingPath = m_initialCameraPath;
		_currentlyPlayingPath.Seek(m_debugCameraSeekPosition);
		
		// setup camera and dory in same location as path
		Vector3 animationObject = m_initialCameraPath.animationObject.transform.position;
		_cameraContainer.transform.position = new Vector3(animationObject.x, animationObject.y, 0);
	}
	
	public void JumpToPosition(CameraPathAnimator path, float position = 0, bool beginPlaying = true, bool snapDoryPosition = true) {
		// StopCamera clears _adjustSpeed and zeroes the speed so AdjustCameraSpeed cannot restart
		// the camera during the jump; ResumeCamera undoes both when beginPlaying is true.
		StopCamera();
		
		// reset old path
		_currentlyPlayingPath.Stop();
		
		// setup new pat
		_currentlyPlayingPath = path;
		path.Seek(position);
		
		// setup camera and dory in same location as path
		Vector3 animationObject = path.animationObject.transform.position;
		_cameraContainer.transform.position = new Vector3(animationObject.x, animationObject.y, 0);
		
		if(snapDoryPosition) {
			Singleton<DoryController>.Instance.gameObject.transform.position = animationObject;
		}
		
		// start the level again
		if(beginPlaying)
			ResumeCamera();
	}
	
	private void InitializeCheckpoints()
	{
		// Each tagged object must carry an OnCollisionEnter2DEmitSignal; the array is sized to the
		// count but filled in the order checkpoints are reached, not the order found here.
		GameObject[] checkpoints = GameObject.FindGameObjectsWithTag ("Checkpoint");
		int arrayLen = checkpoints.Length;
		_checkpoints = new CheckpointInfo[arrayLen];
		
		for (int i = 0; i < arrayLen; ++i) {
			// Once() limits each connection to a single firing, so a checkpoint is recorded only
			// on its first trigger.
			checkpoints[i].GetComponent<OnCollisionEnter2DEmitSignal>().OnTriggerSignal.Connect(CheckpointReached).Once();
		}
		
		CreateDefaultCheckpoint();
	}
	
	/// <summary>
	/// Sets the reset target used before any checkpoint is reached: the start of the initial path,
	/// Dory's position during Awake, facing right.
	/// </summary>
	private void CreateDefaultCheckpoint() {
		_destinationCheckpoint = new CheckpointInfo();
		_destinationCheckpoint.targetPath = m_initialCameraPath;
		_destinationCheckpoint.percentAlongPath = 0f;
		_destinationCheckpoint.doryPosition = Singleton<DoryController>.Instance.transform.position;
		_destinationCheckpoint.cameraSpeedAtCheckpoint = 1f;
		_destinationCheckpoint.checkpointIndex = 0;
		_destinationCheckpoint.doryFacesRight = true;
	}
	
	public void StopCamera() {
		_adjustSpeed = false;
		currentPathSpeed = 0;
		
		// Hands the camera to the target found under Dory in Awake while the path itself is held
		// at speed 0.
		Singleton<DoryCameraController>.Instance.m_currentCameraTarget = _cameraTargetDory;
	}
	
	public void ResumeCamera(CameraPathAnimator cameraPathToResume = null) {
		// The path-driven target is moved to Dory before the camera is pointed back at it, so the
		// switch starts from where she is.
		_cameraTargetNormal.transform.position = Singleton<DoryController>.Instance.transform.position;
		_adjustSpeed = true;
		currentPathSpeed = m_defaultCameraSpeed;
		
		if(cameraPathToResume != null) _currentlyPlayingPath = cameraPathToResume;
		
		if(!_currentlyPlayingPath.isPlaying) _currentlyPlayingPath.Play();
		// Removing before adding keeps exactly one CameraPathFinished subscription however often
		// ResumeCamera runs.
		_currentlyPlayingPath.AnimationFinishedEvent -= CameraPathFinished;
		_currentlyPlayingPath.AnimationFinishedEvent += CameraPathFinished;
		
		Singleton<DoryCameraController>.Instance.m_currentCameraTarget = _cameraTargetNormal;
	}
	
	private void CameraPathFinished() {
		Debug.Log ("CameraPath [" + _currentlyPlayingPath.name + "] Finished");
	}
	
	public void PauseCamera() {
		// Unlike StopCamera, this leaves _adjustSpeed as it is, so while it is true the next
		// Update computes a new speed again.
		currentPathSpeed = 0;
		Singleton<DoryCameraController>.Instance.m_currentCameraTarget = _cameraTargetDory;
	}
	
	private void FirstTouchCompleteHandler() {
		ResumeCamera ();
	}
	
	/// <summary>
	/// Runs once per checkpoint, from its collision signal, and stores a snapshot in _checkpoints
	/// at the next index before destroying the checkpoint object.
	/// </summary>
	public void CheckpointReached(GameObject checkpoint) {
		// array setup
		_destinationCheckpoint = new CheckpointInfo();
		
		// get all needed info for resetting camera
		_destinationCheckpoint.targetPath = _currentlyPlayingPath;
		_destinationCheckpoint.percentAlongPath = _currentlyPlayingPath.GetComponent<CameraPath>().GetNearestPoint(checkpoint.transform.position);
		_destinationCheckpoint.doryPosition = checkpoint.transform.position;
		_destinationCheckpoint.cameraSpeedAtCheckpoint = _currentlyPlayingPath.pathSpeed;
		// One past the last recorded index, so the first checkpoint reached gets 0 and fills slot
		// 0; a y rotation of exactly 0 then means facing right, and any other value, such as 180,
		// means facing left.
		_destinationCheckpoint.checkpointIndex = _currentCheckpointIndex + 1;
		
		// dorys direction
		_destinationCheckpoint.doryFacesRight = (checkpoint.transform.rotation.eulerAngles.y == 0) ? true : false;
		
		// track checkpoint
		_currentCheckpointIndex++;
		_checkpoints[_currentCheckpointIndex] = _destinationCheckpoint;

		Destroy(checkpoint);
	}
	
	/// <summary>
	/// Seeks to startPercent and plays, and reverses when endPercent is smaller, so a start of 0.8
	/// and an end of 0.2 run the path backwards from 0.8.
	/// </summary>
	private void PlayCameraPathFromTo(CameraPathAnimator path, float pathSpeed, float startPercent = 0, float endPercent=1)
	{
		_currentlyPlayingPath = path;
		_currentlyPlayingPath.pathSpeed = pathSpeed;
		_currentlyPlayingPath.Seek(startPercent);
		_currentlyPlayingPath.Play();
		if(endPercent<startPercent)
			_currentlyPlayingPath.Reverse();
	}
	
	public GameObject m_rewindCameraPrefab;
	/// <summary>
	/// The old path is stopped before the checkpoint's path is seeked, Dory is placed and turned,
	/// and the path switch triggers are re-enabled so they can fire again on the replayed stretch.
	/// The path is left seeked but not playing. Update plays it through ReverseCompleteHandler when
	/// m_recoveryResumeCameraDelay (4 s by default) ends, after the outro at
	/// m_recoveryResumeOutroDelay (3 s).
	/// </summary>
	public void ResetToCheckpoint() {
		Singleton<DoryCameraController>.Instance.ShakeCamera(DoryCameraController.CameraShakeSeverity.Heavy);

		m_rewindCameraPrefab.SetActive(true);
		
		
		// reset camera
		_currentlyPlayingPath.Stop();
		_currentlyPlayingPath = _destinationCheckpoint.targetPath;
		_currentlyPlayingPath.Seek(_destinationCheckpoint.percentAlongPath);
		
		// reset dory
		Singleton<DoryController>.Instance.transform.position = _destinationCheckpoint.doryPosition;
		Singleton<DoryController>.Instance.ForceStandardRotation(_destinationCheckpoint.doryFacesRight,false,0.5f);
		
		// re-enable triggers
		ResetPathSwitcherTriggers();
		
		// recover from death
		Singleton<GameManager>.Instance.m_levelManager.ResetToCheckpoint();
		
		// speed up camera
		Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed = m_checkpointRecoverySpeed;
		_recoveryResumeOutroTimer = m_recoveryResumeOutroDelay;
		_recoveryResumeCameraTimer = m_recoveryResumeCameraDelay;
	}
	
	private void ShowRewindOutro() {
		m_rewindCameraPrefab.GetComponentInChildren<Animator>().SetTrigger("RewindComplete");
		Singleton<DoryController>.Instance.m_bubblesLostParticles.Play();
	}
	
	/// <summary>
	/// Ends a recovery: it hands control back to the player, restores the camera lerp speed,
	/// restarts the seeked path and emits checkpointRecoveryCompleteSignal.
	/// </summary>
	private void ReverseCompleteHandler() {
		Debug.Log (GetType()+"::ReverseCompleteHandler() _recovering:" + _recovering + " _currentCheckpointIndex:" + _currentCheckpointIndex + " percentage:" + _currentlyPlayingPath.percentage);
		
		Singleton<DoryController>.Instance.SetIsUserControlled(true);
		Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed = _defaultCameraLerpSpeed;
		
		_currentlyPlayingPath.Play();
		
		checkpointRecoveryCompleteSignal.Emit();
	}
	
	public void ResetPathSwitcherTriggers() {
		// Covers calls made before Awake has collected the triggers.
		if(_pathSwitcherTriggers == null) return;
		
		for(int i=0; i<_pathSwitcherTriggers.Length; i++) {
			_pathSwitcherTriggers[i].gameObject.SetActive(true);
		}
	}
}
