/*
 * Runs a prop moment that picks the first selected prop, plays an opening voice line, spawns the
 * prop just ahead of Dory, says the prop's name, pauses half a second, plays three more lines and
 * then completes. The spawn is a step inside the scripted sequence, so the prop only appears once
 * the first line has finished. The trigger list must hold at least four voice entries, and at
 * least one prop must be selected.
 */
using UnityEngine;
using Bombe;

public class PropMoment_13_1 : PropMoment {
	public Transform m_propVisualSetup;
	public float m_propSpawnXDistanceFromDory = 4;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		// The guard above means this always logs false.
		Debug.Log("PropMoment_13_1::BeginPropMomentHandler() _hasMomentBeenTriggered:" + _hasMomentBeenTriggered);

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		// The steps run in order, so SpawnProp and the completion call each wait for the audio
		// before them, and the run is registered with _disposer.
		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(SpawnProp),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new Delay(0.5f),
				new PlayFabric(m_triggerVO[1], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(m_triggerVO[2], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(m_triggerVO[3], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => PropMomentComplete())
				)
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		Debug.Log("PropMoment_13_1::SpawnProp() ");

		base.SpawnProp();

		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop1_1Appears");

		Singleton<DoryController>.Instance.animator.Play("PropMoment1-1");

		// Since Dory can move faster than the prop can spawn, let's move it closer
		m_propVisualSetup.position = new Vector3(Singleton<DoryController>.Instance.gameObject.transform.position.x + m_propSpawnXDistanceFromDory, m_propVisualSetup.position.y, m_propVisualSetup.position.z);

		// The position is set before this trigger. For example, with Dory at x = 10 and the
		// default distance of 4, the setup moves to x = 14 while y and z stay unchanged.
		m_propVisualSetup.GetComponent<Animator>().SetTrigger("SpawnProp");
	}
}
