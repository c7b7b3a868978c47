/*
 * Moves this object to the position of the scene object named DorySpawnLocation during Awake, then
 * starts a coroutine that waits a quarter of a second.
 */
using UnityEngine;
using System.Collections;

public class FindCameraAndAssignTransform : MonoBehaviour {

	void Awake()
	{
        // GameObject.Find returns null when no object has that name, and the transform access
        // would then throw.
        transform.position = GameObject.Find("DorySpawnLocation").transform.position;
	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(WaitAndLinkCamera());
	}

	IEnumerator WaitAndLinkCamera()
	{
		yield return new WaitForSeconds(0.25f);
    }
}
