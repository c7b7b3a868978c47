using UnityEngine;
using Bombe;

public class PropMoment_12_1 : PropMoment {
	public Transform m_propVisualSetup;
	public Transform m_propObjToFollow;
	public GameObject m_propRaiseParticles;

	protected bool _trackPropXPosition;
	protected Transform _doryTransform;
	protected float m_minPropXDistanceFromDory = 4;
	protected bool _isInitialVOComplete;
	protected bool _isSecondaryVOComplete;
	protected bool _secondTriggerReached;
	protected float m_buryCutsceneDuration = 3;

	protected override void Start() {
		base.Start();

		_doryTransform = Singleton<DoryController>.Instance.transform;
	}

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];

		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(SpawnProp),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => _isInitialVOComplete = true)
				)
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		base.SpawnProp();

		// Destroy the collider immediately, because we don't want Dory to activate the prop until its fully sunk.
		Destroy(m_propContainer.GetComponentInChildren<Collider2D>());

		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop8_1Implosion");

		Singleton<DoryController>.Instance.animator.Play("PropMoment12-1a");

		m_propVisualSetup.GetComponent<Animator>().SetTrigger("SpawnProp");

		m_propRaiseParticles.SetActive(true);
	}

	public void PropEntryComplete() {
		_trackPropXPosition = true;

		GetComponentInChildren<LerpTowardsTransform>().enabled = true;

		ParticleSystem[] propRaiseParticlesSystems = m_propRaiseParticles.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < propRaiseParticlesSystems.Length; i++) {
			propRaiseParticlesSystems[i].enableEmission = false;
		}
	}

	private void BuryProp() {
		_secondTriggerReached = false;
		_trackPropXPosition = false;

		// Orient the Prop closer to Dory to help VO match up with it's target better.
		m_propObjToFollow.position = new Vector3(_doryTransform.position.x + m_minPropXDistanceFromDory * 1.2f, m_propObjToFollow.position.y, m_propObjToFollow.position.z);

		m_propVisualSetup.GetComponent<Animator>().SetTrigger("BuryProp");

		Singleton<DoryController>.Instance.animator.Play("PropMoment12-1b");

		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop12_1Bury");

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[1], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => _isSecondaryVOComplete = true)
				)
			)));

		// Stop the scrolling camera, and tell Dory to stop moving.
		Singleton<ScrollingCameraManager>.Instance.StopCamera();
		Singleton<DoryController>.Instance.SetIsUserControlled(false);

		// Wait for the cutscene to play out, before terminating the prop moment
		LeanTween.delayedCall(m_buryCutsceneDuration, PropMomentComplete);
	}

	public override void SecondTriggerActivatedHandler(GameObject other) {
		_secondTriggerReached = true;
	}

	void Update() {
		if(_trackPropXPosition) {
			// When the second trigger has been reached, and the first VO is completed
			if(_secondTriggerReached && _isInitialVOComplete) {
				// Bury this prop
				BuryProp();
			} else if( _trackPropXPosition ) {
				// If the prop is within X distance of Dory, then move it closer
				if(m_propObjToFollow.position.x - _doryTransform.position.x < m_minPropXDistanceFromDory) {
					m_propObjToFollow.position = new Vector3(_doryTransform.position.x + m_minPropXDistanceFromDory, m_propObjToFollow.position.y, m_propObjToFollow.position.z);
				}
			}
		}
	}

	protected override void PropMomentComplete() {
		if( !_isSecondaryVOComplete ) {
			LeanTween.delayedCall(0.25f, PropMomentComplete);
			return;
		}

		// Pickup movement
		Singleton<DoryController>.Instance.SetIsUserControlled(true);
		Singleton<ScrollingCameraManager>.Instance.m_currentlyPlayingPath.Play();
		Singleton<ScrollingCameraManager>.Instance.ResumeCamera();

		base.PropMomentComplete();
	}
}
