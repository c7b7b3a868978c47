/*
 * Declares fields for frustum width and height and a boundary collider. Its Start and Update have
 * empty bodies.
 */
using UnityEngine;

public class CameraBoundsInitializer : MonoBehaviour 
{
    float _frustumWidth;
    float _frustumHeight;
    BoxCollider2D _boundaryCollider;
    
	// Use this for initialization
	void Start () 
    {
	    
	}
    
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
