/*
 * Snaps to m_currentTarget in Awake, then each frame closes the fraction
 * Time.deltaTime*m_LerpSpeed of the remaining gap.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public Transform m_currentTarget;
	public float m_LerpSpeed = 1f;

	void Awake() {
		ForceToTargetPosition();
	}

	public void ForceToTargetPosition() {
		if(m_currentTarget != null) transform.position = m_currentTarget.position;
	}

	void Update() {
		if(m_currentTarget != null) transform.position = Vector3.Lerp(transform.position, m_currentTarget.position, Time.deltaTime * m_LerpSpeed);
	}
}
