/*
 * Keeps the object a fixed distance behind the playhead of a chain of connected camera paths, or
 * ahead of it when the distance is negative, and eases its position and rotation toward that
 * point. Awake walks the nextPath links from the assigned animator's path and subscribes to each
 * animator's start event, so the index of the path now playing is tracked. Update turns the
 * distance offset into a fraction of the current path. If that fraction runs past either end, the
 * remainder carries onto the neighbouring path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FollowPathAtOffset : MonoBehaviour
{
	public float m_offsetDistance = 1f;
	public float m_positionLerpSpeed = 1f;
	public float m_rotationSlerpSpeed = 1f;

    public CameraPathAnimator m_cameraPathAnimator;
    private float _distPerPercent;
    private List<CameraPath> _allConnectedPaths;
    private int _currPathIndex = 0;

	void Awake()
	{
        _allConnectedPaths = new List<CameraPath>();
        CameraPath currPath = m_cameraPathAnimator.GetComponent<CameraPath>();
        while (currPath != null)
        {
            // camIndex is a fresh local on each pass, so each delegate captures its own index
            // rather than the final count.
            int camIndex = _allConnectedPaths.Count;
            currPath.GetComponent<CameraPathAnimator>().AnimationStartedEvent += delegate { CameraPathStarted(camIndex); };
            _allConnectedPaths.Add(currPath);
            currPath = currPath.nextPath;
        }
	}
	
	void Reset()
	{
		m_cameraPathAnimator = GetComponentInParent<CameraPathAnimator>();
	}

    private void CameraPathStarted(int camIndex)
    {
        Debug.Log("CameraPathStarted: " + camIndex);
        _currPathIndex = camIndex;
    }

	void Update()
    {
		float deltaTime = Time.deltaTime;

        CameraPath currPath = _allConnectedPaths[_currPathIndex];
        _distPerPercent = currPath.pathLength / 100;
        // Example: a 200-unit path gives 2 units per percent, so an offset of 4 subtracts 4 / 2 /
        // 100 = 0.02 from the animator's 0 to 1 percentage.
        float currPathPercentage = currPath.GetComponent<CameraPathAnimator>().percentage - (m_offsetDistance / _distPerPercent / 100);
        if (currPathPercentage > 1)
        {
            // Check so that there are more paths left to access
            if (_currPathIndex + 1 < _allConnectedPaths.Count)
            {
                // The overshoot is turned back into units. For example, 1.01 on that 200-unit path
                // is 0.01 * 2 * 100 = 2 units into the next path.
                float remainderDist = (currPathPercentage - 1) * _distPerPercent * 100;

                currPath = _allConnectedPaths[_currPathIndex + 1];
                _distPerPercent = currPath.pathLength / 100;
                currPathPercentage = remainderDist / _distPerPercent / 100;
            }
        }
        else if (currPathPercentage < 0)
        {
            // Check so that there are more paths left to access
            if (_currPathIndex - 1 >= 0)
            {
                float remainderDist = (Mathf.Abs(currPathPercentage)) * _distPerPercent * 100;

                currPath = _allConnectedPaths[_currPathIndex - 1];
                _distPerPercent = currPath.pathLength / 100;
                // The remainder is measured back from the end of the previous path.
                currPathPercentage = 1 - (remainderDist / _distPerPercent / 100);
            }
            // On a looping first path with no previous path, a fraction of -0.02 becomes 0.98,
            // which wraps to its end.
            else if (currPath.loop)
            {
                currPathPercentage = 1 + currPathPercentage;
            }
        }


        // Both moves cover a deltaTime-scaled fraction of the gap each frame, so the follower lags
        // behind its target.
        transform.position = Vector3.Lerp(transform.position, currPath.GetPathPosition(currPathPercentage), deltaTime * m_positionLerpSpeed);
        transform.rotation = Quaternion.Slerp(transform.rotation, currPath.GetComponent<CameraPathAnimator>().GetAnimatedOrientation(currPathPercentage), deltaTime * m_rotationSlerpSpeed);
    }

	public void OnDestroy()
	{
		m_cameraPathAnimator = null;
	}
}
