/*
 * Plays an intro line, spawns the prop where its visual setup already stands, says the prop's name
 * and completes. Nothing here moves the setup toward Dory.
 */
using UnityEngine;
using Bombe;

public class PropMoment_5_1 : PropMoment {
	public Transform m_propVisualSetup;
	public float m_propSpawnXDistanceFromDory = 4;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		Debug.Log("PropMoment_1_1::BeginPropMomentHandler() _hasMomentBeenTriggered:" + _hasMomentBeenTriggered);

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(SpawnProp),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => PropMomentComplete())
				)
			)));

		base.BeginPropMomentHandler(other);
	}

	public override void SpawnProp() {
		Debug.Log("PropMoment_5_1::SpawnProp() ");

		base.SpawnProp();

		Fabric.EventManager.Instance.PostEvent("SFX/Props/PropMoment5_1Appears");

		// Needs an Animator on m_propVisualSetup with a SpawnProp trigger; the prop appears only
		// after the opening line, because SpawnProp is a sequence step.
		m_propVisualSetup.GetComponent<Animator>().SetTrigger("SpawnProp");
	}
}
