/*
 * Scales the object uniformly each frame by its horizontal screen position: largest at the centre,
 * smallest at or past either edge.
 */
using UnityEngine;

public class ScaleByScreenPosition : MonoBehaviour
{
	public float m_maxScale = 1.0f;
	public float m_minScale = 0.8f;

	void Update()
	{
		Vector3 wtvp = Camera.main.WorldToViewportPoint( transform.position );
		Vector3 scale;

		float newScale = ( wtvp.x - 0.5f ) / 0.5f;
		newScale = ( newScale < 0.0f ) ? -newScale : newScale;
		newScale = 1.0f - Mathf.Clamp01( newScale );
		// With the defaults, viewport x 0.75 gives 0.5 here and a scale of 0.9.
		newScale = ( m_maxScale - m_minScale ) * ( newScale ) + m_minScale;
		scale = new Vector3( newScale, newScale, newScale );

		transform.localScale = scale;
	}
}
