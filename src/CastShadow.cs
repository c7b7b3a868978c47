/*
 * Places a cloned shadow sprite on the ground below the object and shrinks and fades it with
 * height. Awake instantiates the shadow prefab once. Update casts a 2D ray down every frame while
 * the sprite is visible, and every 30th frame otherwise, so the shadow can become visible again.
 */
using UnityEngine;

public class CastShadow : MonoBehaviour
{
	public Vector2 castingOffset;	// Actual position adjusted to caster = (caster.position + castingOffset)
	public Vector2 offset = Vector2.zero;	//Position adjusted to point where ray hits the ground
	public LayerMask m_layerMask = -1;	
	public GameObject shadow; //The shadow
	
	public float zeroScaleDistance = 5;	//Distance to the ground at which shadow sprite scale is 0
	private Color _color = Color.white;
	
	private RaycastHit2D hit;	//Raytest hit object
	private GameObject _s;		//Shadow instance
	private SpriteRenderer _sr;	//Shadow renderer
	
	private Vector3 _scale;		//Temp variables to be reused
	private float s;			//Temp variables to be reused

	void Awake()
	{
		_s = (GameObject)Object.Instantiate(shadow);
		_s.layer = gameObject.layer;
		_s.name = gameObject.name + "_Shadow";
		_sr = _s.GetComponent<SpriteRenderer>();
	}
	
	void OnEnable()
	{
		_s.SetActive(true);
	}
	
	void OnDisable()
	{
		if(_s != null) _s.SetActive(false);
	}
	
	void OnDestroy()
	{
		Destroy(_s);
	}
	
	void Update ()
    {
		if(_sr.isVisible || Time.frameCount % 30 == 0)
		{
			UpdateShadow();
		}
	}
	
	private void UpdateShadow()
	{
		// The ray reaches at most 20 units. With no hit, point and distance stay zero, so the
		// shadow sits at offset at full size.
		hit = Physics2D.Raycast((Vector2)transform.position + castingOffset, -Vector3.up, 20, m_layerMask);
		
		_s.transform.position = hit.point + offset;
		
		// Example: with zeroScaleDistance 5 and the ground 2 below, s is 1 - 0.4 = 0.6 for both
		// scale and alpha. At 5 or more it clamps to 0.
		s = 1 - (hit.distance / zeroScaleDistance);
		
		s = s < 0 ? 0 : s;
		s = s > 1 ? 1 : s;
		
		_scale.x = s;
		_scale.y = s;
		_color.a = s;
		_s.transform.localScale = _scale;
 		_sr.color = _color;
	}
}
