/*
 * Eases the object toward a followed transform every frame. Any axis can be pinned to the object's
 * own current position instead.
 */
using UnityEngine;

public class LerpTowardsTransform : MonoBehaviour {
	
	public Transform m_objectToFollow;
	public float m_lerpSpeed = 1f;
	public bool m_followX = true;
	public bool m_followY = true;
	public bool m_followZ = true;
	private Vector3 _destinationPos = Vector3.zero;
	
	// Update is called once per frame
	void Update()
	{
		_destinationPos.x = m_followX ? m_objectToFollow.position.x : transform.position.x;
		_destinationPos.y = m_followY ? m_objectToFollow.position.y : transform.position.y;
		_destinationPos.z = m_followZ ? m_objectToFollow.position.z : transform.position.z;
		// Each frame moves a deltaTime-scaled fraction of the remaining gap. At speed 1 and 60 fps
		// that is about 1.7% per frame, so the motion slows as it nears the target.
		transform.position = Vector3.Lerp(transform.position, _destinationPos, Time.deltaTime * m_lerpSpeed);
	}
}
