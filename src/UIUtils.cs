/*
 * Reports whether the current mouse position lies over any object the current EventSystem can
 * raycast against, so scene click handling can ignore presses aimed at UI.
 */
using UnityEngine;

public class UIUtils : MonoBehaviour {

	public static bool IsPointerOverUIObject() {
		UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
	    eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
	    // RaycastAll fills results with hits from every raycaster, and any hit counts; an active
	    // EventSystem.current is required.
	    UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
