/*
 * Each frame, tilts the object about its local z axis toward the camera controller's move
 * direction. The signed angle from +x is clamped between the min and max and approached by Slerp.
 */
using UnityEngine;

public class FaceDoryCameraDirection : MonoBehaviour {
    public RotateAroundAxis m_rotateAround;
    public float m_lerpSpeed = 1.0f;
    public float m_minAngle = -20f;
    public float m_maxAngle = 20f;
    public enum RotateAroundAxis { x,y,z };

    void Update()
    {
        Vector3 dir = Singleton<DoryCameraController>.Instance.m_moveDirection;
        // Vector3.Angle is unsigned, so a downward y flips the sign. For example, moving
        // down-right at 45 degrees gives -45.
        float angle = Vector3.Angle(dir, new Vector3(1, 0));
        if (dir.y < 0) {
            angle = -angle;
        }
        angle = Mathf.Clamp(angle, m_minAngle, m_maxAngle);
        Vector3 rot = transform.localRotation.eulerAngles;
        rot.z = angle;

        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(rot), m_lerpSpeed * Time.deltaTime);
    }
}
