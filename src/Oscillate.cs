/*
 * Swings local x between min and max along a sine: with min 2 and max 6, offset is 2 and x runs
 * from 2 to 6.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour 
{
	public float min;
	public float max;
	public float speed;
	float startTime;
	float t;
	float offset;
	
	void Start () 
	{
		t = Time.time;
		offset = ( max - min ) / 2.0f;
	}
	
	void Update () 
	{
		t += Time.deltaTime;
		gameObject.transform.SetLocalPositionX( offset * Mathf.Sin( speed * t ) + min + offset );
	}
}
