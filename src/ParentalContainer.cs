/*
 * Shows one of five panels under ScreenPanel at a time, driven by five buttons under ButtonPanel.
 * Start shows panel 0 and focuses button 0. Each press logs navigation analytics, plus a page view
 * for help and settings, then shows only the panel with the button's index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Bombe;

public class ParentalContainer : Disposer {

	GameObject[] _aPanels = new GameObject[5];
	Button[] _aButtons = new Button[5];
	
	void Start()
	{
		for( int a = 0; a < _aPanels.Length; a++ ) {
			// Panels are taken by child order, so the hierarchy order decides which button opens
			// which panel.
			_aPanels[a] = transform.FindChild("ScreenPanel").GetChild(a).gameObject;

			_aPanels[a].SetActive( a == 0 );
		}
	
		for( int a = 0; a < _aButtons.Length; a++ )
		{
			_aButtons[a] = transform.FindChild("ButtonPanel").GetChild(a).GetComponent<Button>();
			if(_aButtons[a] == null)
				continue;

			int index = a;
			_aButtons[a].onClick.AddListener(() => 
				{	ButtonPressed(index); }
			);
		}

		EventSystem.current.SetSelectedGameObject( _aButtons[0].gameObject );
	}
	
	void ButtonPressed( int index )
	{
		switch (index) {
		case 0:
			DMOAnalyticsWrapper.LogNavigation ("Parent Section", "gift_this_app", "Gift This App Button");
			break;
		case 1:
			DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.HELP_SCREEN);
			DMOAnalyticsWrapper.LogNavigation ("Parent Section", "help_screen", "Help Button");
			break;
		case 2:
			DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.SETTINGS_SCREEN);
			DMOAnalyticsWrapper.LogNavigation ("Parent Section", "settings_screen", "Settings Button");
			break;
		case 3:
			DMOAnalyticsWrapper.LogNavigation ("Parent Section", "credits_page", "Credits Button");
			break;
		case 4:
			DMOAnalyticsWrapper.LogNavigation ("Parent Section", "more_disney", "More Disney Button");
			break;
		}
		
		// Pressing button 2 shows panel 2 and hides the other four.
		for( int a = 0; a < _aButtons.Length; a++ )
			_aPanels[a].SetActive( a == index );
	}
}
