/*
 * Spawns the prop with its collider switched off, plays the intro line and the prop's name, then
 * completes. When the second trigger fires, it plays the prop's collected animation and turns the
 * collider back on half a second later.
 */
using UnityEngine;
using Bombe;

public class PropMoment_4_1 : PropMoment {
	public Animator m_propAnimator;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		Debug.Log("PropMoment_::BeginPropMomentHandler() _hasMomentBeenTriggered:" + _hasMomentBeenTriggered);

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new CallFunction(SpawnProp),
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => PropMomentComplete())
				)
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		Debug.Log("PropMoment_4_1::SpawnProp() ");

		base.SpawnProp();

		// Both lookups search the container's children for a Collider2D; if there is none, the
		// disable line throws.
		Collider2D c = m_propContainer.GetComponentInChildren<Collider2D>();
		Debug.Log("m_propContainer:" + m_propContainer.name + ", c:" + c);
		m_propContainer.GetComponentInChildren<Collider2D>().enabled = false;
	}

	// 0.5 delay before enabling the collider again
	public override void SecondTriggerActivatedHandler(GameObject other) {
		Debug.Log("PropMoment_4_1::SecondTriggerActivatedHandler() ");

		// The collider stays off until the delayed call, so the prop cannot be hit through it
		// during the collected animation's first half second.
		m_propAnimator.SetTrigger("Collected");

		LeanTween.delayedCall(0.5f, () => { m_propContainer.GetComponentInChildren<Collider2D>().enabled = true; });
	}
}
