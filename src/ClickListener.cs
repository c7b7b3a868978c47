/*
 * Emits m_clicked whenever Unity reports a mouse press on this object's required collider.
 */
using UnityEngine;
using Bombe;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class ClickListener : MonoBehaviour 
{
	public Signal m_clicked = new Signal();
	public void OnMouseDown()
	{
		m_clicked.Emit();
	}
}
