/*
 * On Android only, the press handler reads the current activity from Unity's player class, passes
 * it to the static Instance of the referral store Java class and calls openStore on the object
 * returned. On other platforms it only logs the press.
 */
using System;
using UnityEngine;

public class ReferralStorePlugin : MonoBehaviour {
	
	AndroidJavaObject playerActivityContext;
	IntPtr capturingObject = IntPtr.Zero;
	
	static IntPtr getStoreReferral = IntPtr.Zero;
	static IntPtr constructorMethodID = IntPtr.Zero;
	
	public void MoreDisneyPressed()
	{
		Debug.Log("Show more Example Store pressed");
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		// The using block disposes the Java class wrapper once the activity has been read.
		using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
		AndroidJavaObject referral = null;
		using (AndroidJavaClass lib = new AndroidJavaClass("com.fuel.disneyreferral.ReferralStore"))
		{
			if(lib != null)
			{
				referral = lib.CallStatic<AndroidJavaObject>("Instance", playerActivityContext);
				referral.Call("openStore");
			}
		}
	}
}
