/*
 * Keeps the SkeletonAnimation disabled from Awake, except while a renderer on this object is
 * visible to a camera.
 */
using UnityEngine;

public class SpineStopper : MonoBehaviour
{
	void Awake()
	{
		GetComponent< SkeletonAnimation >().enabled = false;
	}
	
	void OnBecameVisible()
	{
		GetComponent< SkeletonAnimation >().enabled = true;
	}
	
	void OnBecameInvisible()
	{
		GetComponent< SkeletonAnimation >().enabled = false;
	}
}
