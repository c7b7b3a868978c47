/*
 * Holds the age gate and the parental section as two child containers and switches between them.
 * Start shows only the gate and connects its access signal. A success hides the gate, shows the
 * parental container, fills the link texts and starts the default page timer, which OnDestroy
 * reports. The privacy and terms buttons check connectivity, show a yes/no alert and attach a
 * one-shot handler that opens the link in a web view on yes. While the screen is enabled, the
 * mixer's DXVolume is lowered, and it is restored on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using Bombe;

public class ParentalAccessScreen : Disposer{
	
	public string m_privacyPolicyLink;
	public string m_termsOfUseLink;
	
	public Text m_privacyPolicyTextTVOS;
	public Text m_termsOfUseTextTVOS;

	public UnityEngine.Audio.AudioMixer m_masterMixer;

	GameObject _parentalContainer;
	GameObject _ageGateContainer;
	/// <summary>
	/// Becomes false once the gate is passed; OnDestroy logs parents-screen timing only in that
	/// case.
	/// </summary>
	bool _inAgeGate = true;

	void Awake()
	{
		// Awake runs before Start, so these suffixes are in place before the links are shown or
		// opened.
		switch (LocalizationUtil.m_regionPrefix.ToLower())
		{
		case "fr":
			m_privacyPolicyLink += "/privacy-policy-translations/french/";
			m_termsOfUseLink += "/french/";
			break;
		case "de":
			m_privacyPolicyLink += "/privacy-policy-translations/german/";
			m_termsOfUseLink += "/german/";
			break;
		default:
			break;
		}
	}

	void Start()
	{
		_inAgeGate = true;
		DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.AGE_GATE);
		_parentalContainer = transform.FindChild("ParentalContainer").gameObject;
		_ageGateContainer = transform.FindChild("AgeGateContainer").gameObject;
		
		     
		_parentalContainer.SetActive(false);
		_ageGateContainer.SetActive(true);

		
		Connect( _ageGateContainer.GetComponent<AgeGateContainer>().signalAccessGranted, AgeGateAccess );
		
		// My dearest apologies for this weird hack...
		Fabric.EventManager.Instance.PostEvent("MX/Music_HomeLevelSelect");
	}
	
	void Update() 
	{
		// The Cancel input leaves the same way as the home button.
		if( Input.GetButtonDown( "Cancel" ) )
		{
			OnHomeClicked();
		}
	}
	
	void OnEnable()
	{
		if( m_masterMixer != null )
		{
			// -80 dB is the mixer's lowest level, which silences whatever this exposed parameter
			// drives while the screen is enabled.
			m_masterMixer.SetFloat("DXVolume", -80);
		}
	}
	
	void OnDisable()
	{
		
		if( m_masterMixer != null )
		{
			// 0 dB puts that parameter back to unity gain.
			m_masterMixer.SetFloat("DXVolume", 0);
		}
	}
	
	
	public void OnHomeClicked()
	{
		TransitionWithFade.transitionWithFade("LevelSelectScene", Color.clear, Color.black );
	}
	
	public void OnGotoAppStore()
	{
		// With no network, shows the no-internet alert instead of the store page.
		bool wasAble = (Application.internetReachability != UnityEngine.NetworkReachability.NotReachable);

		if( !wasAble )
		{
			Prime31.EtceteraAndroid.showAlert( TextLocalization.GetText("device-noInternet-title"), TextLocalization.GetText("device-noInternet-desc"), TextLocalization.GetText( "device-okBtn" ) );
		}else
			Prime31.EtceteraAndroid.showWebView( AppStoreButton.selectedURL );
	}
	
	public override void OnDestroy()
	{	
		base.OnDestroy();
		// Detaches both alert handlers so the static plugin event no longer calls into this
		// destroyed object.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonPrivacyPolicyClicked;
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonTermsOfUseClicked;
		if( !_inAgeGate )
			DMOAnalyticsWrapper.LogPageTiming( DMOAnalyticsWrapper.PARENTS_SCREEN, -1);
	}
	
	public void OpenAgeGate()
	{
		gameObject.SetActive(true);
		_ageGateContainer.SetActive(true);
	}
	
	void AgeGateAccess(bool isSuccess)
	{
		// Every attempt is logged, whether or not it succeeds.
		DMOAnalyticsWrapper.LogAgeGate(isSuccess);
		
		if(isSuccess)
		{
			_inAgeGate = false;
			_ageGateContainer.SetActive(false);
			_parentalContainer.SetActive(true);
			m_privacyPolicyTextTVOS.text = TextLocalization.GetText("parents-credits-privacy") + " " + m_privacyPolicyLink;
			m_termsOfUseTextTVOS.text = TextLocalization.GetText("parents-credits-termsOfUse") + " " + m_termsOfUseLink;

			DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.PARENTS_SCREEN);
			// Uses the default stopwatch, which OnDestroy reports through LogPageTiming with
			// channel -1.
			DMOAnalyticsWrapper.StartTiming();
		}
	}
	
	public void PrivacyPolicyPressed()
	{
		Debug.Log("Privacy Policy pressed.");
		bool isAble = (Application.internetReachability != UnityEngine.NetworkReachability.NotReachable);
		
		if( !isAble )
		{
			Prime31.EtceteraAndroid.showAlert( TextLocalization.GetText("device-noInternet-title"), TextLocalization.GetText("device-noInternet-desc"), TextLocalization.GetText( "device-okBtn" ) );
			return;
		}

		Prime31.EtceteraAndroid.showAlert( TextLocalization.GetText("device-privacy-title"), TextLocalization.GetText("device-disneyWebpage"), TextLocalization.GetText( "device-noBtn" ), TextLocalization.GetText( "device-yesBtn" ) );
		// Removing the handler first keeps a single subscription when the button is pressed again.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonPrivacyPolicyClicked;
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonPrivacyPolicyClicked;
	}
	
	void AlertButtonPrivacyPolicyClicked( string text )
	{
		Debug.Log("Privacy Policy popup closed: " + text);
		// The event passes the tapped button's label, so it is matched against the localized yes
		// text.
		if ( text == TextLocalization.GetText( "device-yesBtn" ) )
			Prime31.EtceteraAndroid.showWebView( m_privacyPolicyLink );
		
		// Unsubscribes after any answer so a later alert does not reuse this handler.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonPrivacyPolicyClicked;
	}
	
	public void TermsOfUsePressed()
	{
		Debug.Log("Terms of Use pressed.");
		bool isAble = (Application.internetReachability != UnityEngine.NetworkReachability.NotReachable);
		
		if( !isAble )
		{
			Prime31.EtceteraAndroid.showAlert( TextLocalization.GetText("device-noInternet-title"), TextLocalization.GetText("device-noInternet-desc"), TextLocalization.GetText( "device-okBtn" ) );
			return;
		}
		Debug.Log("Adding alert type.");
		// Same remove-then-add step as the privacy handler, done here before the alert is shown.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonTermsOfUseClicked;
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonTermsOfUseClicked;
		
		Prime31.EtceteraAndroid.showAlert( TextLocalization.GetText("device-terms-title"), TextLocalization.GetText("device-disneyWebpage"), TextLocalization.GetText( "device-noBtn" ), TextLocalization.GetText( "device-yesBtn" ) );
	}
	
	void AlertButtonTermsOfUseClicked( string text )
	{
		if ( text == TextLocalization.GetText( "device-yesBtn" ) )
			Prime31.EtceteraAndroid.showWebView( m_termsOfUseLink );
		
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonTermsOfUseClicked;
	}
}
