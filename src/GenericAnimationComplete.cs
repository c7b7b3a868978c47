/*
 * Exposes two signals that emit when the private aniTrigger or aniComplete methods run, which
 * Unity can call by name from animation events.
 */
using UnityEngine;
using Bombe;

public class GenericAnimationComplete : MonoBehaviour
{
	public Signal aniTriggerSignal = new Signal();
	public Signal aniCompleteSignal = new Signal();
	
    private void aniTrigger()
    {
		aniTriggerSignal.Emit();
    }
	
	private void aniComplete()
	{
		aniCompleteSignal.Emit();
	}
}
