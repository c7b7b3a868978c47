/*
 * Rotates the object by a fixed Euler amount every frame, so the turning speed depends on the
 * frame rate.
 */
using UnityEngine;

public class ContinuousRotation : MonoBehaviour
{
	public Vector3 m_eulerRotationAmount = Vector3.zero;

	void Update()
	{
		gameObject.transform.Rotate(m_eulerRotationAmount);
	}
}
