/*
 * Runs prop moment 8-1: it spawns the selected prop and plays a scripted sequence that moves Hank
 * behind the prop and speaks the trigger lines around the prop's own name line. The sequence then
 * implodes the prop and hands Hank back to normal play before marking the moment complete. It is
 * added to _disposer and started before the base handler runs.
 */
using UnityEngine;
using Bombe;
using Fabric;

public class PropMoment_8_1 : PropMoment {
	public float m_delayBeforeStartingVO = 3.0f; // let fish finish reacting to Prop placement
	
	public Transform m_propVisualSetup;
	public GameObject m_hankPrefab;
	
	protected override void BeginPropMomentHandler(GameObject other) {
		Debug.Log("BeginPropMomentHandler");

		if(_hasMomentBeenTriggered) return;

		SpawnProp();

		// The selected prop prefab must carry a PropNameVOReference, whose event is spoken between
		// the first two trigger lines; m_triggerVO needs at least three entries.
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;
			
		_disposer.Add(_script.Run(new Sequence(
			// hank switch sides
			new CallFunction(MoveHankBehindProp),
			
			// vo
			new Delay(m_delayBeforeStartingVO),
			new PlayFabric(m_triggerVO[0], EventAction.PlaySound),
			new PlayFabric(_propNameVOAudioClip, EventAction.PlaySound),
			new PlayFabric(m_triggerVO[1], EventAction.PlaySound),
			
			// implode!
			new CallFunction(PropExploded),
			new Delay(0.5f),
			new PlayFabric(m_triggerVO[2], EventAction.PlaySound),
			
			// hank switch sides
			new CallFunction(ResumeHankNormalGameplay),
			
			new CallFunction(PropMomentComplete)
		)));

		base.BeginPropMomentHandler(other); // do universal begin stuff now
	}

	private void MoveHankBehindProp() {
		Debug.Log("MoveHankBehindProp");
		m_hankPrefab.GetComponent<HankLevel8Controller>().PropMomentStart();
	}
	
	private void PropExploded() {
		Debug.Log("PropMoment_8_1::PropExploded() ");
		Fabric.EventManager.Instance.PostEvent("SFX/Props/Prop8_1Implosion");
		Singleton<DoryController>.Instance.animator.Play("PropMoment8-1");
		m_propVisualSetup.GetComponent<Animator>().SetTrigger("PropExploded");
	}
	private void ResumeHankNormalGameplay() {
		m_hankPrefab.GetComponent<HankLevel8Controller>().PropMomentComplete();	
	}
}
