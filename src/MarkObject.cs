/*
 * A data-only marker holding colour, label text, font size, label offset and marker size settings,
 * with no behaviour of its own.
 */
using System;
using UnityEngine;

public class MarkObject : MonoBehaviour
{
	public Color color = Color.red;
	
	public bool showLabel = true;
	public string label = "Marked Object";
	public int labelFontSize = 24;
	public Color labelColor = Color.black;
	public Vector3 labelOffset;

	public float markerSize = 0.5f;
	
	[HideInInspector]
	public float scriptID;
}
