/*
 * Shakes a set of objects by driving their local x and y from noise for a set duration, fading out
 * over the second half. PlayShake restarts the Shake coroutine, which stops any shake in progress.
 * Its overloads first copy a duration, speed and magnitude into the fields the coroutine reads.
 * Start must run first, because it sizes the array that holds each object's position to restore.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour
{
    public struct ShakeProperties
    {
        public float duration;
        public float speed;
        public float magnitude;
    }

    public float m_duration = 0.5f;
    public float m_speed = 4.0f;
    public float m_magnitude = 0.2f;

    /// <summary>
    /// PlayShake(int) reads each entry as x duration, y speed and z magnitude.
    /// </summary>
    public Vector3[] m_shakeDefinitons;

	public GameObject[] m_objectsToShake;
    private Vector3[] m_originalPositions;
    private bool m_isShaking;
	
	public bool m_testShake;

	void Start()
	{
		m_originalPositions = new Vector3[ m_objectsToShake.Length ];		
	}

    public void PlayShake()
    {
        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    public void PlayShake( int definitionIndex )
    {
        PlayShake( m_shakeDefinitons[definitionIndex].x,
                    m_shakeDefinitons[definitionIndex].y,
                    m_shakeDefinitons[definitionIndex].z );
    }

    public void PlayShake( float duration, float speed, float magnitude )
    {
        m_duration = duration;
        m_speed = speed;
        m_magnitude = magnitude;
        StopAllCoroutines();
        StartCoroutine("Shake");
    }
	
	void Update()
	{
		if( m_testShake )
		{
			m_testShake = false;
			PlayShake();
		}
	}
	
	IEnumerator Shake()
	{
		float elapsed = 0.0f;

        // A shake restarted mid-shake keeps the positions saved before the first one.
        for (var i = 0; i < m_objectsToShake.Length && !m_isShaking; i++)
        {
            m_originalPositions[i] = m_objectsToShake[i].transform.localPosition;
        }
        m_isShaking = true;

		// A random start point gives each shake a different noise path.
		float randomStart = Random.Range(-1000.0f, 1000.0f);

		while (elapsed < m_duration)
		{	
			elapsed += Time.deltaTime;		
			
			float percentComplete = elapsed / m_duration;			
			// The shake stays at full strength for the first half, then drops linearly to zero; at
			// 75% complete the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp( 2.0f * percentComplete - 1.0f, 0.0f, 1.0f );

			float alpha = randomStart + m_speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0f, 0f) * 2f - 1f; 
            float y = Util.Noise.GetNoise(0f, alpha, 0f) * 2f - 1f;
			
			x *= m_magnitude * damper;
			y *= m_magnitude * damper;

            for (var i = 0; i < m_objectsToShake.Length; i++)
            {
                m_objectsToShake[i].transform.localPosition = new Vector3(x, y, m_originalPositions[i].z);
            }

			yield return null;
		}

        for (var i = 0; i < m_objectsToShake.Length; i++)
        {
            m_objectsToShake[i].transform.localPosition = m_originalPositions[i];
        }
        m_isShaking = false;
	}
}
