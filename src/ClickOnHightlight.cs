/*
 * Implements the UI select handler with an empty OnSelect body.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickOnHightlight : MonoBehaviour, ISelectHandler {

	public void OnSelect( BaseEventData eventData ) 
	{
	}
}
