/*
 * Scrolls the renderer's main texture horizontally in proportion to how far the main camera moves
 * along x, and restores the original offset when disabled.
 */
using UnityEngine;

public class CanvasParallax : MonoBehaviour 
{
	public float scaleFactor = 0.8f;
	private Vector2 _savedOffset;
	private Vector3 _prevPosition;
	private Transform _camTransform;
	private Renderer _renderer;
	private float _count = 0;

    void Start()
    {
		_renderer = GetComponent<Renderer>();
		Debug.Log(_renderer);
		_savedOffset = _renderer.material.mainTextureOffset;
		_camTransform = Camera.main.GetComponent<Transform>();
		_prevPosition = _camTransform.position;
    }

	void FixedUpdate () 
	{
	    float diff = _camTransform.position.x - _prevPosition.x;
		_prevPosition = _camTransform.position;
		// The offset accumulates each step, so with scaleFactor 0.8 a camera move of 2 units
		// shifts the texture by 1.6 in UV units.
		_count += diff * scaleFactor;
		Vector2 offset = new Vector2(_count, _savedOffset.y);
		_renderer.material.mainTextureOffset = offset;
	}

	void OnDisable()
	{
		_renderer.material.mainTextureOffset = _savedOffset;
	}

}
