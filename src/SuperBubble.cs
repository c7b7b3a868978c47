/*
 * Each BubblePopped call plays the next entry of m_popSFX, so the array needs one entry per pop.
 */
using UnityEngine;

public class SuperBubble : Bubble
{
	public string[] m_popSFX;
	private int _numBubblesPopped;

	public void BubblePopped() {
		Fabric.EventManager.Instance.PostEvent(m_popSFX[_numBubblesPopped]);
		_numBubblesPopped ++;
	}
}
