using UnityEngine;
using Bombe;

public class PropMoment_6_1 : PropMoment {
	public Transform m_pathTarget;
	public Transform m_doryRotationTransform;
	public CameraPathAnimator[] m_cameraPaths;
	public CameraPathAnimator m_onCompleteCameraPath;
	public float m_lerpSpeed = 5;
	public float m_cameraLerpSpeed = 7;

	private float _normalCameraLerpSpeed;
	private bool _isBouncing;
	private Transform _doryTransform;
	
	void Awake() {
		_doryTransform = Singleton<DoryController>.Instance.transform;

		// Subscribe to calling PropMomentComplete() when the final camera path has reached it's destination.
		m_cameraPaths[ m_cameraPaths.Length - 1 ].AnimationFinishedEvent += PropMomentComplete;
	}

	protected override void BeginPropMomentHandler(GameObject other) {
		Debug.Log("PropMoment_6_1::BeginPropMomentHandler() ");

		if(_hasMomentBeenTriggered) {
			return;
		}

		// Need to track Dory's current camera speed
		_normalCameraLerpSpeed = Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed;

		SpawnProp();

		// Make a single bounce prop a trigger only
		m_propContainer.GetComponentInChildren<Collider2D>().isTrigger = true;

		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(m_triggerVO[1], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None)
				)
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		// There should only be one bounce mine per Prop Moment.
		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];

		// Spawn big bounce mine
		GameObject majorBounceMineSetup = AddPropToContainer(m_propContainer.gameObject);

		// Have to spawn the burstBounce mine after the prop has been added, since it's a child
		AddSignalToProp(AddPropToContainer(m_propContainer));
		
		// Spawn mid bounce mines
		for(int i = 0; i < m_secondaryPropContainers.Length; i++) {
			// Spawn the burst bounce mine
			AddSignalToProp(AddPropToContainer(m_secondaryPropContainers[i]), i);
		}
	}
	
	private void AddSignalToProp(GameObject propPrefab, int index = -1) {
		// Setup Collider/Trigger for this one prop
		propPrefab.GetComponentInChildren<Collider2D>().isTrigger = true;
		
		// Setup OnTriggerSignal for this one prop
		propPrefab.AddComponent<OnCollisionEnter2DEmitSignal>();
		OnCollisionEnter2DEmitSignal collisionEnter = propPrefab.GetComponent<OnCollisionEnter2DEmitSignal>();
		collisionEnter.m_validTags = new string[] { "Player" };
		collisionEnter.m_testCollisions = false;
		collisionEnter.m_testTriggers = true;
		
		// Make a collision with Dory activate the corresponding prop moment
		collisionEnter.OnTriggerSignal.Connect(
			(obj) => {
				DoryHitPropHandler(index);
			}
		).Once();
	}

	public void DoryHitPropHandler(int index) {
		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop6_1Impacts");
		// Play the collision animation on this prop
		if(index < 0) {
			m_propContainer.transform.parent.GetComponent<Animator>().SetTrigger("Collision");
		} else {
			m_secondaryPropContainers[index].transform.parent.GetComponent<Animator>().SetTrigger("Collision");
		}

		// We don't want Dory bouncing off of minor bounce mines
		if( _isBouncing || index < 0) {
			return;
		}

		// Prevent more prop triggers from being registered by this Prop Moment.
		_isBouncing = true;

		// The players choice has activated a bounce mine cutscene, so don't allow the player to control the moment.
		Singleton<ScrollingCameraManager>.Instance.StopCamera();

		Singleton<ScrollingCameraManager>.Instance.m_currentlyPlayingPath.Stop();

		// Need to track Dory's current camera speed
		_normalCameraLerpSpeed = Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed;

		// Must prevent more input from the player to ensure that they can't unbounce.
		Singleton<DoryController>.Instance.SetIsUserControlled(false);
		
		// Give Dory a brief period where she's invincible so she can initially dog paddle towards the next mine
		Singleton<DoryController>.Instance.EnableInvincibility(0.5f);
		
		// Point the camera at Dory's physics object temporarily, since it won't be moving after this.
		Singleton<DoryCameraController>.Instance.m_currentCameraTarget = Singleton<DoryController>.Instance.gameObject.transform.Find("DoryCameraTarget");

		CameraPathAnimator cameraPath = m_cameraPaths[index + 1];
		cameraPath.Play();
	}

	void Update() {
		if(!_isBouncing) {
			return;
		}

		// Since the camera has stopped, lets manually bounce Dory towards the correct Dory target
		_doryTransform.position = Vector3.Lerp(_doryTransform.position, m_pathTarget.position, Time.deltaTime * m_lerpSpeed);
		
		// Point Dory in the correct direction
		m_doryRotationTransform.LookAt(m_pathTarget.position);
	}

	protected override void PropMomentComplete() {
		Debug.Log("PropMoment_6_1::PropMomentComplete() ");

		_isBouncing = false;

		// Restore camera speed
		Singleton<DoryCameraController>.Instance.m_cameraLerpSpeed = _normalCameraLerpSpeed;

		// Allow the player to pick back up moving the camera
		Singleton<DoryController>.Instance.SetIsUserControlled(true);

		// Play the remaining camera animations as normal
		Singleton<ScrollingCameraManager>.Instance.ResumeCamera(m_onCompleteCameraPath);

		base.PropMomentComplete();
	}
}
