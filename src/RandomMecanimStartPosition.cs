/*
 * Starts a named Animator state at a random normalized time, so copies of the same animation play
 * out of step.
 */
using UnityEngine;

public class RandomMecanimStartPosition : MonoBehaviour
{
	public Animator m_animator;
	public string m_animationName;
	public bool m_randomizeOnStart = true;

	private void Start()
	{
		if (m_randomizeOnStart)
		{
			RandomizeAnimationPosition();
		}
	}
	
	public void RandomizeAnimationPosition()
	{
		m_animator.Play(m_animationName, -1, Random.Range(0.0f, 1.0f));
	}
}
