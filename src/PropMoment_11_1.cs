using UnityEngine;
using Bombe;

public class PropMoment_11_1 : PropMoment {
	public Vector2 m_minExplosionForce;
	public Vector2 m_maxExplosionForce;
	public float m_minLaunchTorque = 90;
	public float m_maxLaunchTorque = 160;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		// Spawn the props
		SpawnProp();

		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		_disposer.Add(_script.Run(new Sequence(
			new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
			new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
			new PlayFabric(m_triggerVO[1], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
			new CallFunction(() => PropMomentComplete())
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		// It's possible to eat more than one prop at pearl Beach, so let's choose the first one in the list of selected props
		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];

		// Add a prop to each secondary container
		for(int i = 0; i < m_secondaryPropContainers.Length; i++) {
			AddSignalToProp(AddPropToContainer(m_secondaryPropContainers[i]), i);
		}
	}

	protected override GameObject AddPropToContainer(GameObject propContainer, GameObject propPrefab = null) {
		propPrefab = base.AddPropToContainer(propContainer, propPrefab);

		propPrefab.layer = LayerMask.NameToLayer("ForeGround Reef");

		return propPrefab;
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
		// Play Dory's impact animation
		Singleton<DoryController>.Instance.animator.Play("BumpIntoObstacle", 0, 0f);

		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop11_1Impacts");

		m_secondaryPropContainers[index].layer = LayerMask.NameToLayer("ForeGround2 Reef");
		
		m_secondaryPropContainers[index].GetComponent<Collider2D>().isTrigger = false;
		
		// Lauch a prop!!!!
		Rigidbody2D rigidBody = m_secondaryPropContainers[index].GetComponent<Rigidbody2D>();
		rigidBody.gravityScale = 0.5f;

		// Random rocket force
		Vector2 rocketForce = new Vector2(Random.Range(m_minExplosionForce.x, m_maxExplosionForce.x), Random.Range(m_minExplosionForce.y, m_maxExplosionForce.y));
		rocketForce.y = (Random.Range(0.0f, 1.0f) > 0.5) ? rocketForce.y * -1 : rocketForce.y;
		rigidBody.AddForce(rocketForce);

		// Random amount of torque
		float launchTorque = Random.Range(m_minLaunchTorque, m_maxLaunchTorque);
		rigidBody.AddTorque(launchTorque);
				
		LeanTween.delayedCall(10, () => {
			Destroy(m_secondaryPropContainers[index]);
		});

		Debug.Log("PropMoment_11_1::DoryHitPropHandler() " + m_secondaryPropContainers[index].name + " force:" + rocketForce + " torque:" + launchTorque);
	}
}
