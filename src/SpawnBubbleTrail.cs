/*
 * Reveals a trail of bubbles one after another, then removes itself.
 */
using UnityEngine;

public class SpawnBubbleTrail : MonoBehaviour {
	public Animator[] m_bubbleTrail;
		
	public float m_initialSpawnDelay = 0.3f;
	public float m_delayBetweenSpawns = 0.2f;
		
	private int _currentBubbleIndex;
		
	public void Spawn() {
		Debug.Log (GetType()+"::Spawn() [" + name + "]");
		// Schedules one call per bubble, at 0.3, 0.5, 0.7 s and so on with the defaults; each call
		// activates the next bubble by _currentBubbleIndex, not by i.
		for(int i = 0; i < m_bubbleTrail.Length; i++) {
              //count and spawn bubbles in time delta
              LeanTween.delayedCall(( m_delayBetweenSpawns * i ) + m_initialSpawnDelay, SpawnNextBubble );
        }
	}

	private void SpawnNextBubble() {
		m_bubbleTrail[_currentBubbleIndex].GetComponent<Bubble>().m_playIntro = true;
		m_bubbleTrail[_currentBubbleIndex].gameObject.SetActive(true);
		_currentBubbleIndex++;
				
		// when all bubbles spawned
		if(_currentBubbleIndex >= m_bubbleTrail.Length) {
			// After the last bubble, this component is destroyed, not its GameObject.
			TrailSpawnCompleteHandler();
		}  
	}
	
	private void TrailSpawnCompleteHandler()
	{
		Destroy (this);
	}
}
