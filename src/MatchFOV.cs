/*
 * Copies the main camera's field of view onto this camera every frame, in edit mode as well as in
 * play mode.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]		// Enable Editor Inspection if needed
public class MatchFOV : MonoBehaviour {
	
	private Camera _camera;
	
	void Awake()
	{
		_camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update() {
		_camera.fieldOfView = Camera.main.fieldOfView;
	}
}
