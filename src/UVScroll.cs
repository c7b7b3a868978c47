/*
 * Scrolls the main texture horizontally on the shared material, wrapping the x offset within 0 to
 * 1, and puts back the offset read in Start when the component is disabled.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
	public float scrollSpeed;
	private Vector2 savedOffset;
	void Start()
	{
		savedOffset = GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
	}
	void Update () {
		// Example: scrollSpeed 0.25 at time 6 gives 1.5, which Repeat wraps to 0.5.
		float x = Mathf.Repeat (Time.time * scrollSpeed, 1);
		Vector2 offset = new Vector2 (x, savedOffset.y);
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", offset);
	}
	
	void OnDisable()
	{
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
	}
}
