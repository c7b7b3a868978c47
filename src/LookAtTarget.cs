/*
 * After all Update calls, turns the object to face m_target using the given up direction.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {
	
	public Transform m_target;
	public Vector3 m_upDirection = Vector3.up;
	
	void LateUpdate()
	{
		transform.LookAt(m_target, m_upDirection);		
	}
}
