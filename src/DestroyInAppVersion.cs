/*
 * Destroys its GameObject on Start when either the any-version flag, true by default, or the
 * Google flag is set.
 */
using UnityEngine;

public class DestroyInAppVersion : MonoBehaviour 
{
	public bool m_destroyAmazon;
	public bool m_destroyGoogle;
	public bool m_destroyIOSVersion;
	public bool m_destroyTVOSVersion;

	public bool m_destroyAnyVersion = true;

	// Use this for initialization
	public void Start () 
	{
		if( m_destroyAnyVersion )
			Destroy( gameObject );
			
		if( m_destroyGoogle )
			Destroy( gameObject );
	}
}
