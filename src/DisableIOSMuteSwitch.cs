using UnityEngine;

public class DisableIOSMuteSwitch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

}
