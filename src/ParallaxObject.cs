/*
 * Shifts x opposite to the main camera's x travel, scaled by relativeSpeed: if the camera moves 10
 * with speed 0.5, the object sits 5 back from its start.
 */
using UnityEngine;

public class ParallaxObject : MonoBehaviour 
{
	public float relativeSpeed;
	Vector3 cameraInitPos;
	Vector3 initPos;
	Transform mainCam;
	Vector3 camDelta;
	
	void Start () 
	{
		mainCam = Camera.main.transform;
		initPos = this.transform.position;
		cameraInitPos = mainCam.position;
	}
	
	void FixedUpdate ()
	{
		camDelta = mainCam.position - cameraInitPos;
		this.transform.SetPositionX( initPos.x - camDelta.x*relativeSpeed );
	}
}
