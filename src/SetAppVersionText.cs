/*
 * At Start, writes the build version string into this object's UI Text.
 */
using UnityEngine;

public class SetAppVersionText : MonoBehaviour
{
    void Start()
	{
		gameObject.GetComponent<UnityEngine.UI.Text>().text = BuildInfo.GOOGLE_BUNDLE_VERSION;
	}
}
