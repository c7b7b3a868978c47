/*
 * Holds the Fabric event name of a prop's spoken name, which the prop moments read.
 */
using UnityEngine;

public class PropNameVOReference : MonoBehaviour {
	public string m_propNameVOAudioClip;
}
