using UnityEngine;

public class PrivacyMenuController : OverlayMenuController
{
	/// *
	/// Sub classes should inherit and override these methods as necessary
	/// 
	
	public override void MenuButton1ClickedHandler( )
	{
		ShowPrivacyPolicy();
	}
	
	public override void MenuButton2ClickedHandler( )
	{
		ShowEULA();
	}
	
	
	public void ShowPrivacyPolicy()
	{
#if UNITY_EDITOR
		Debug.Log( "Showing Privacy Policy - URL in a web view should appear when using supporting platforms" );
#endif
	}
	
	public void ShowEULA()
	{
#if UNITY_EDITOR
		Debug.Log( "Showing End User License Agreement - URL in a web view should appear when using supporting platforms" );
#endif
	}
}
