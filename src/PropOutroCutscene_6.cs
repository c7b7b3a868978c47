/*
 * Outro variant that plays a current ambience loop on the main camera from the transition midpoint
 * to completion, and can fling the trash objects with random force and spin.
 */
using UnityEngine;
using Fabric;

public class PropOutroCutscene_6 : PropOutroCutscene
{
	public GameObject[] m_trashGameObject;
	
	public Vector2 m_minExplosionForce;
	public Vector2 m_maxExplosionForce;
	public float m_minLaunchTorque = 90f;
	public float m_maxLaunchTorque = 160f;
	
	protected override void TransitionHalfwaySignalHandler()
	{
		// The base handler still hides Dory before the loop starts.
		base.TransitionHalfwaySignalHandler();
		EventManager.Instance.PostEvent("SFX/3DEmitters/CurrentAmbiLoop", Camera.main.gameObject);
	}
	
	public override void CutsceneComplete ()
	{
		base.CutsceneComplete();
		EventManager.Instance.PostEvent("SFX/3DEmitters/CurrentAmbiLoop", EventAction.StopSound, Camera.main.gameObject);
	}
	
	public void BlowAwayTrash()
	{
		// Every trash object must have a Rigidbody2D.
		for(int i = 0; i < m_trashGameObject.Length; i++)
		{
			Rigidbody2D rigidBody = m_trashGameObject[i].GetComponent<Rigidbody2D>();

			// Add random explosion force
			Vector2 explosionForce = new Vector2(Random.Range(m_minExplosionForce.x, m_maxExplosionForce.x), Random.Range(m_minExplosionForce.y, m_maxExplosionForce.y));
			// Each axis is drawn on its own between its min and max values.
			rigidBody.AddForce(explosionForce);

			// Add random torque to spin and fly
			float launchTorque = Random.Range(m_minLaunchTorque, m_maxLaunchTorque);
			// The spin is drawn between the min and max torque, which default to 90 and 160.
			rigidBody.AddTorque(launchTorque);
		}
	}
}
