/*
 * Copies the main camera's field of view onto this camera every frame, in edit mode as well as in
 * play mode.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]		// Enable Editor Inspection if needed
public class MatchFOV : MonoBehaviour {
	
	private Camera _c;
	
	void Awake()
	{
		_c = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update() {
		_c.fieldOfView = Camera.main.fieldOfView;
	}
}
