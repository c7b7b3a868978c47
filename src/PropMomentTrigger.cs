/*
 * Defines only empty Start and Update, so attaching it adds no behaviour.
 */
using UnityEngine;

public class PropMomentTrigger : MonoBehaviour
{
	void Start ()
	{	
	}
	
	void Update ()
	{
	}
}
