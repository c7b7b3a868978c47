/*
 * Each frame pins the right tentacle to its destination. The left destination is kept
 * m_distanceFromDory units to the side of the right one, while its height eases toward the right
 * one's height. The left tentacle follows it, and the pivot can optionally be turned to look at
 * it.
 */
using UnityEngine;

public class HankTentacle : MonoBehaviour
{
    bool _trackDory = true;

    public Transform m_tentacleTransform;
    public Transform m_tentacleLeftTransform;
    public Transform m_tentacleRightDestinationTransform;
    public Transform m_tentacleLeftDestinationTransform;
    public Transform m_tentaclePivotTransform;

    public bool m_shouldLookAt;
    public Vector3 m_lookAtAxis;

    public float m_distanceFromDory = -20;
    public float m_tentacleLerpSpeedRight = 20;
    public float m_tentacleLerpSpeedLeft = 1;
    // Update is called once per frame
    void Update()
    {
        if (!_trackDory) return;

        m_tentacleTransform.position = m_tentacleRightDestinationTransform.position;
        
        var targetLeftPos = new Vector3(0, m_tentacleRightDestinationTransform.position.y, 0);
        // The lerp eases y toward the right destination's height and z toward 0. The next line
        // then overwrites x with the fixed offset.
        m_tentacleLeftDestinationTransform.position = Vector3.Lerp(m_tentacleLeftDestinationTransform.position, targetLeftPos, Time.deltaTime * m_tentacleLerpSpeedLeft);
        m_tentacleLeftDestinationTransform.position = new Vector3(m_tentacleRightDestinationTransform.position.x + m_distanceFromDory, m_tentacleLeftDestinationTransform.position.y, m_tentacleLeftDestinationTransform.position.z);
        m_tentacleLeftTransform.position = m_tentacleLeftDestinationTransform.position;

        if(m_shouldLookAt) m_tentaclePivotTransform.LookAt(m_tentacleLeftDestinationTransform.position, m_lookAtAxis);
    }
}
