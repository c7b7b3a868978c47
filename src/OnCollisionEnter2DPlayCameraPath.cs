/*
 * On each accepted contact, calls Play on every listed camera path animator.
 */
using UnityEngine;

public class OnCollisionEnter2DPlayCameraPath : OnCollisionEnter2DBase
{
	public CameraPathAnimator[] m_cameraPaths;
	protected override void ValidContactOccurredHandler(GameObject other)
	{
		for(int i = 0; i < m_cameraPaths.Length; i++)
		{
			m_cameraPaths[i].Play();
		}
	}
}
