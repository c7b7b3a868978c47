/*
 * Makes a sprite's alpha pulse along a sine wave. The alpha moves between 0 and (max − min)/255,
 * and speed sets the cycles per second.
 */
using UnityEngine;

public class FadeAlpha : MonoBehaviour 
{
	public float max;
	public float min;
	public float speed;

	private SpriteRenderer sp;
	private float t;
	private float offset;
	private Color currColor;

	public float phase;

	void Start () 
	{
		sp = gameObject.GetComponent<SpriteRenderer>();
		currColor = sp.color;
		t = Time.time;
		// Half the range, scaled from 0–255 into 0–1. For example, max 255 and min 0 give 0.5, so
		// the alpha swings from 0 to 1.
		offset = (max - min)/2;
		offset /= 255f;
		// Converts speed from cycles per second into radians per second for Mathf.Sin.
		speed *= 2*Mathf.PI;

	}
	
	// Update is called once per frame
	void Update () 
	{
		t += Time.deltaTime;
		// Adding offset to offset times the sine keeps the alpha at or above 0. phase shifts where
		// in the cycle this sprite starts.
		currColor.a = offset*Mathf.Sin(speed*t + phase) + offset;
		sp.color = currColor;
	
	}
}
