/*
 * When this object is selected, waits for the end of the frame and then makes the target object
 * the EventSystem's selected object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class SetOnButtonSelect : MonoBehaviour, ISelectHandler {

	public GameObject m_setOnSelect;
	
	public void OnSelect(BaseEventData eventData)
	{
		StartCoroutine(SelectButton());
	}
	
	IEnumerator SelectButton()
	{
		// Waiting for the end of the frame lets the current selection event finish before the
		// selection is replaced.
		yield return new WaitForEndOfFrame();
		EventSystem.current.SetSelectedGameObject(m_setOnSelect);
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
