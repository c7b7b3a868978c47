/*
 * Spawns a clam prop as soon as the moment begins and plays the intro line and the prop's name
 * when the second trigger fires. When the object is collected, it frees the clam from its bone
 * follower and throws it with physics before completing.
 */
using UnityEngine;
using Bombe;

public class PropMoment_2_1 : PropMoment {
	public Vector3 m_launchForce;
	public float m_launchTorque;
	public GameObject m_pearl;

	private bool _objectWasCollected;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		Debug.Log("PropMoment_2_1::BeginPropMomentHandler() _hasMomentBeenTriggered:" + _hasMomentBeenTriggered);

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		SpawnProp();

		base.BeginPropMomentHandler(other);
	}

	public override void SecondTriggerActivatedHandler(GameObject other) {
		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None)
				)
			)));
	}

	public void ObjectWasCollectedHandler() {
		// The flag lets collection happen only once, so later calls return before launching or
		// completing again.
		if(_objectWasCollected) {
			return;
		}
		_objectWasCollected = true;

		// Destroy the bone follower component
		Destroy(this.GetComponentInChildren<BoneFollower>());

		// Launch the clam!
		LaunchProp();

		PropMomentComplete();
	}

	private void LaunchProp() {
		Rigidbody2D rigidBody = m_propContainer.GetComponent<Rigidbody2D>();

		// With kinematic off, the body responds to the force and torque. The Vector3 force loses
		// its z when it is passed to the 2D body.
		rigidBody.isKinematic = false;
		rigidBody.AddForce(m_launchForce);
		rigidBody.AddTorque(m_launchTorque);
	}
}
