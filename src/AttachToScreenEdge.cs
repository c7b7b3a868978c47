/*
 * Keeps an object at a fixed viewport point, by default the middle of the right edge, plus a
 * world-space offset. It eases toward that point every frame in its parent's local space.
 */
using UnityEngine;

public class AttachToScreenEdge : MonoBehaviour 
{
    public Camera m_camera;
    /// <summary>
    /// Viewport coordinates run from 0 to 1, so (1, 0.5) is the middle of the right screen edge.
    /// </summary>
    public Vector2 m_viewportDefault = new Vector2(1.0f, 0.5f);
    public Vector3 m_offset;
    public float m_lerpSpeed = 1.0f;
    public bool m_childToCamera; 

    private Vector3 _localStartPosition;

    void Reset()
    {
        // Reset runs in the editor when the component is added or reset, so the camera field
        // defaults to the main camera.
        m_camera = Camera.main;
    }

    void Awake()
    {
        // Reparenting happens before the position is computed, so the local start position is
        // measured against the camera.
        if (m_childToCamera)
            transform.parent = m_camera.transform;

        // m_offset.z is used as the distance from the camera for the viewport conversion, while x
        // and y shift the resulting world point.
        Vector3 pos = m_camera.ViewportToWorldPoint(new Vector3(m_viewportDefault.x, m_viewportDefault.y, m_offset.z));
        pos.x += m_offset.x;
        pos.y += m_offset.y;
        _localStartPosition = transform.parent.InverseTransformPoint(pos);
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
        // Moving a fraction deltaTime × m_lerpSpeed of the remaining distance each frame gives
        // smooth easing. With a speed of 1 at 60 fps, about 1.7% of the gap closes per frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition, GetTargetPosition(), Time.deltaTime * m_lerpSpeed);
	}

    public Vector3 GetTargetPosition()
    {
        Vector3 pos = m_camera.ViewportToWorldPoint(new Vector3(m_viewportDefault.x, m_viewportDefault.y, m_offset.z));
        pos.x += m_offset.x;
        pos.y += m_offset.y;
        // Returns the point in parent-local space, so the object must have a parent.
        return transform.parent.InverseTransformPoint(pos);
    }
}
