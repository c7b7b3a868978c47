/*
 * When the player enters this trigger, it plays the prop outro and then reports the level exit
 * complete, either at once or after steering Dory off the right edge of the screen.
 * OnTriggerEnter2D picks which of the two happens. PlayDoryLevelExit takes Dory out of user
 * control and sets _updateDoryPosition, and from then on FixedUpdate steers her each physics step.
 * FixedUpdate calls the level manager's exit-complete handler once m_bubbleTransDelay runs out.
 */
using UnityEngine;

public class PropEndLevel : MonoBehaviour {
	public bool m_swimDoryOffscreenOutro;
	public bool m_stopCamera = true;
	public float m_bubbleTransDelay = 0.5f;
	public string m_levelOutroVO = "DX/Gameplay/Celebrate";
	
	private bool _updateDoryPosition;
	private bool _calledExitComplete;

	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.tag == "Player") {
			Singleton<GameManager>.Instance.m_levelManager.PlayPropOutro();
			
			
			if(m_swimDoryOffscreenOutro) {
				PlayDoryLevelExit();
			}
			else {
				Singleton<GameManager>.Instance.m_levelManager.DoryLevelExitCompleteHandler();
			}
		}
	}
	
	void FixedUpdate() {
		if(_updateDoryPosition && Singleton<DoryController>.Instance.gameObject.activeSelf) {
			// A viewport x of 2 lies one full screen width past the right edge at mid height, and
			// it is recomputed from the camera every step.
			Vector3 offScreenTarget = Camera.main.ViewportToWorldPoint(new Vector3(2.0f,0.5f, transform.position.z));
			
			Vector3 pos = offScreenTarget-Singleton<DoryController>.Instance.transform.position;
			pos.z = 0;
			
			Singleton<DoryController>.Instance.UpdateMovement(pos.normalized);
			// The inspector value itself is counted down, so with 0.5 and a 0.02 s step the
			// handler fires around the 25th step; steering carries on after that.
			m_bubbleTransDelay -= Time.fixedDeltaTime;
			if(!_calledExitComplete && m_bubbleTransDelay <=0) {
				_calledExitComplete = true;
				// let situation slide for a sec before resetting game
				Singleton<GameManager>.Instance.m_levelManager.DoryLevelExitCompleteHandler();
			}
		}
	}
	
	private void PlayDoryLevelExit() {
		Singleton<DoryController>.Instance.SetIsUserControlled(false);
		Singleton<DoryController>.Instance.EnableInvincibility(1000);		
		Singleton<DoryController>.Instance.ForceStandardRotation(true,true,0.5f);
		Singleton<DoryController>.Instance.m_speed *= 1.2f;
		Singleton<DoryController>.Instance.OnCurrentEnterExit(true, false);
		
		if(m_stopCamera) {
			Singleton<DoryCameraController>.Instance.m_currentCameraTarget = null;
		}
		
		Fabric.EventManager.Instance.PostEvent(m_levelOutroVO);
		_updateDoryPosition = true;
	}
}
