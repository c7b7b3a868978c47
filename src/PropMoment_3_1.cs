/*
 * Drives a dance cutscene. Beginning the moment spawns the prop and starts three voice lines.
 * Reaching the second trigger stops the camera and player control, zooms in, plays Dory's dance
 * and schedules completion three seconds later. Completion waits for the voice lines to finish,
 * then restores control, zoom and camera scrolling.
 */
using UnityEngine;
using Bombe;

public class PropMoment_3_1 : PropMoment {
	/// <summary>
	/// The last step of the voice sequence sets this flag, and completion polls it.
	/// </summary>
	private bool _isVOComplete;
	/// <summary>
	/// This is private and fixed at 3 seconds, so the Inspector cannot change the dance length.
	/// </summary>
	private float m_dancingCutsceneDuration = 3;

	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) {
			return;
		}

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;

		SpawnProp();

		base.BeginPropMomentHandler(other);

		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(_propNameVOAudioClip, Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new PlayFabric(m_triggerVO[1], Fabric.EventAction.PlaySound, Fabric.EventNotificationType.None),
				new CallFunction(() => _isVOComplete = true)
				)
			)));
	}

	public override void SecondTriggerActivatedHandler(GameObject other) {
		Debug.Log("PropMoment_3_1::SecondTriggerActivatedHandler() ");

		Singleton<DoryController>.Instance.animator.Play("PropMoment3-1");

		Fabric.EventManager.Instance.PostEvent("SFX/Anim/Dory/PropMoment3_1and7_1");

		// Stop the scrolling camera, and tell Dory to stop moving.
		Singleton<ScrollingCameraManager>.Instance.StopCamera();
		Singleton<DoryController>.Instance.SetIsUserControlled(false);

		Singleton<DoryCameraController>.Instance.Zoom(true);

		// Wait for the dancing to finish
		LeanTween.delayedCall(m_dancingCutsceneDuration, PropMomentComplete);
	}

	protected override void PropMomentComplete() {
		// Retries every 0.25 s until the lines end. For example, if they finish 4.1 s after the
		// second trigger, the calls at 3.0 s through 4.0 s return early and the call at 4.25 s
		// proceeds.
		if( !_isVOComplete ) {
			LeanTween.delayedCall(0.25f, PropMomentComplete);
			return;
		}

		Debug.Log("PropMoment_3_1::PropMomentComplete() ");

		// Disable the prop's collider
		_selectedPropPrefab.GetComponent<Collider2D>().enabled = false;

		// Clears the dance flag before movement, zoom and camera scrolling are handed back.
		Singleton<DoryController>.Instance.animator.SetBool("IsDancing", false);

		// Pickup movement
		Singleton<DoryController>.Instance.SetIsUserControlled(true);

		// Dory camera controller zoom back out to normal
		Singleton<DoryCameraController>.Instance.Zoom(false);

		Singleton<ScrollingCameraManager>.Instance.m_currentlyPlayingPath.Play();
		Singleton<ScrollingCameraManager>.Instance.ResumeCamera();

		base.PropMomentComplete();
	}
}
