/*
 * Builds key-value maps for page view, timing, navigation, game, age-gate, locale and ad events,
 * and passes each to the shared analytics instance under one of four event names. Timing uses
 * static stopwatches: one default plus ten numbered channels, started by StartTiming and read in
 * seconds by LogPageTiming. StartLevel logs a level_start action and starts the default stopwatch,
 * and EndLevel logs the level end and its timing from it. Page timing with no channel uses that
 * same stopwatch, so starting either restarts the other. A component instance can log the level
 * start on Start and the level end on destroy through its two flags.
 */
using UnityEngine;
using Disney.DMOAnalytics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;

//-- This class wraps the data and provides
// methods and static vars to pass
// it to analytics calls.

public class DMOAnalyticsWrapper : MonoBehaviour {
	
	// Contexts
	public static string HOME_SCREEN = "home_screen";
	/// <summary>
	/// Context names sent as location or context values; other scripts pass them to the Log
	/// methods.
	/// </summary>
	public static string LEVEL_SELECT_SCREEN = "level_select_screen";
	public static string AGE_GATE = "age_gate";
	public static string PARENTS_SCREEN = "parent_section";
	public static string SETTINGS_SCREEN = "settings_screen";
	public static string HELP_SCREEN = "help_screen";
	public static string PAUSE_SCREEN = "pause_screen";
	public static string RESULTS_SCREEN = "level_results_screen";
	public static string LEVEL_END_BUBBLES = "level_end_bubbles";
	public static string LEVEL_END_STARS = "level_end_stars";
	
	/// <summary>
	/// When set, Start logs a level start for the current level.
	/// </summary>
	public bool m_logStartLevelOnStart = false;
	/// <summary>
	/// When set, OnDestroy logs a non-quit level end unless StopLevel already did.
	/// </summary>
	public bool m_endLevelOnDestroy = false;
	
	//-- Strings --//
	
	// Buttons
	private static string _BUTTON = "_button";
	
	// Game Actions
	private static string _GAME_START = "level_start";
	private static string _GAME_END = "level_end";
	
	private static string _QUIT = "quit";
	private static string _SUCCESS = "success";
	private static string _FAILURE = "failure";	
	private static string _LOCALE = "locale";
	
	// Analytics Keys
	
	private static string _PAGE_VIEW = "page_view";
	private static string _TIMING = "timing";
	private static string _NAVIGATION = "navigation_action";
	private static string _GAME_ACTION = "game_action";
	private static string _AD_ACTION = "ad_action";
	// Timing
	
	private static Stopwatch _stopwatch = new Stopwatch ();
	/// <summary>
	/// Ten timing channels, numbered 0 to 9, kept apart from the default stopwatch.
	/// </summary>
	private static Stopwatch[] _stopwatchChannels = new Stopwatch[10];
	
	
	public void Start() {
		for (int i = 0; i < _stopwatchChannels.Length; ++i) {
			// Replaces every channel with a new, stopped stopwatch each time an instance starts.
			_stopwatchChannels [i] = new Stopwatch ();
			UnityEngine.Debug.Log (_stopwatchChannels [i]);
		}
		
		if( m_logStartLevelOnStart )
			StartLevel(GlobalSettings.level._);
	}
	
	public void StopLevel( bool bDidQuit ) {
		// Set before logging so a later OnDestroy does not log the level end a second time.
		_alreadyEnded = true;
		EndLevel( GlobalSettings.level._, bDidQuit );
	}
	
	bool _alreadyEnded; 
	public void OnDestroy() {
		if(m_endLevelOnDestroy && !_alreadyEnded)
			StopLevel(false);
	}
	// General use //
	public static void LogPageView(string sPage) {
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("location", sPage);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_PAGE_VIEW, mapToSend);
	}
	
	public static void LogLevelSelected(int levelNum) {
		// The number is appended straight after the context: level 3 gives location
		// "level_select_screen3".
		string number = levelNum + string.Empty;
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		string location = LEVEL_SELECT_SCREEN + number;
		mapToSend.Add("location", location);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_PAGE_VIEW, mapToSend);
	}
	
	/// <summary>
	/// -1 picks the default stopwatch, 0 to 9 pick a channel, and any other value does nothing.
	/// </summary>
	public static void StartTiming(int channel = -1) {
		if (channel == -1) {
			// no channel, then just use default channel
			_stopwatch.Reset();
			_stopwatch.Start();
		}
		else if (channel>=0 && channel < 10){
			// use any of the first 10 channels
			for (int i = 0; i < _stopwatchChannels.Length; ++i){
				// Channels are still null if no instance has run Start, so they are created on
				// demand.
				if (null == _stopwatchChannels[i]){
					_stopwatchChannels[i] = new Stopwatch();
				}
			}
			_stopwatchChannels[channel].Reset ();
			_stopwatchChannels[channel].Start ();
		}
	}
	
	public static void LogPageTiming(string sPage, int channel = -1) {
		float elapsedTime = 0f;
		// Reports the time since the matching StartTiming; a channel outside -1 to 9 leaves the
		// time at 0.
		if (channel == -1) {
			_stopwatch.Stop();
			// Float division converts to seconds: 2500 ms gives 2.5.
			elapsedTime = _stopwatch.ElapsedMilliseconds/1000f; 
		}
		else if (channel >= 0 && channel < 10) {
			// methods for channels
			for (int i = 0; i < _stopwatchChannels.Length; ++i){
				if (null == _stopwatchChannels[i]){
					_stopwatchChannels[i] = new Stopwatch();
				}
			}
			_stopwatchChannels[channel].Stop();
			elapsedTime = _stopwatchChannels[channel].ElapsedMilliseconds/1000f; 
			UnityEngine.Debug.Log ("elapsed time is : " + elapsedTime);
		}
		
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("location", sPage);
		// Elapsed seconds are sent as a string, not a number.
		mapToSend.Add("elapsed_time", elapsedTime.ToString());
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_TIMING, mapToSend);
	}
	
	public static void LogLevelTiming(int levelNum) {
		// Reads the default stopwatch that StartLevel started through StartTiming.
		_stopwatch.Stop();
		float elapsedTime = _stopwatch.ElapsedMilliseconds/1000f;
		string number = levelNum + string.Empty;
		
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("location", number);
		mapToSend.Add("elapsed_time", elapsedTime.ToString());
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_TIMING, mapToSend);
	}
	
	public static void LogNavigation(string fromLocation, string toLocation, string buttonName){
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("from_location", fromLocation);
		mapToSend.Add("button_pressed", buttonName);
		mapToSend.Add("to_location", toLocation);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_NAVIGATION, mapToSend);
	}
	
	public static void LogLevelNavigation(int levelNum){
		string number = levelNum + string.Empty;
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("from_location", LEVEL_SELECT_SCREEN);
		mapToSend.Add("button_pressed", number + _BUTTON);
		// Level 3 logs button "3_button" and destination "3_level_select_screen".
		mapToSend.Add("to_location", number + "_" + LEVEL_SELECT_SCREEN);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_NAVIGATION, mapToSend);
	}
	
	public static void StartLevel(int levelNumber) {
		string number = levelNumber + string.Empty;
		
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("context", number);
		mapToSend.Add("action", _GAME_START);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_GAME_ACTION, mapToSend);
		
		// Starts the default stopwatch that EndLevel later reads through LogLevelTiming.
		StartTiming ();
	}
	
	public static void EndLevel(int levelNum, bool didQuit) {
		string number = levelNum + string.Empty;
		
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("context", number);
		// The action becomes "level_end_quit" when didQuit is true, else "level_end_success".
		mapToSend.Add("action", _GAME_END + "_" + (didQuit ? _QUIT : _SUCCESS));
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_GAME_ACTION, mapToSend);
		
		LogLevelTiming(levelNum);
	}
	
	public static void LogAgeGate( bool isSuccess ){
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("context", AGE_GATE);
		mapToSend.Add("action", isSuccess ? _SUCCESS : _FAILURE);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_GAME_ACTION, mapToSend);
	}
	
	public static void LogLocale(){
		Dictionary<string,object> mapToSend = new Dictionary<string,object>();
		mapToSend.Add("context", _LOCALE);
		mapToSend.Add("action", "default");
		// Sends the full region code as the type; the debug line also prints the prefix and the
		// short code.
		mapToSend.Add ("type", LocalizationUtil.m_fullRegionCode);
		
		UnityEngine.Debug.LogFormat ("LogLocale: prefix: {0} m_fullRegionCode: {1} m_regionCode: {2}", LocalizationUtil.m_regionPrefix, LocalizationUtil.m_fullRegionCode, LocalizationUtil.m_regionCode);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_GAME_ACTION, mapToSend);
	}

	//-- More Disney Button --//

	public static void LogMoreDisneyButton() {
		Dictionary<string, object> mapToSend = new Dictionary<string, object>();
		mapToSend.Add ("creative", "Main_Button"); 
		mapToSend.Add ("placement", "More_Disney"); 
		mapToSend.Add ("type", "impression"); 
 		// Logged as an ad impression with fixed creative and placement values.
 		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_AD_ACTION, mapToSend);
	}

	public static void LogGameAction(string context, string action, string type, int levelNum = -1)
	{
		Dictionary<string, object> mapToSend = new Dictionary<string, object>();
		mapToSend.Add ("context", context); 
		mapToSend.Add ("action", action); 
		mapToSend.Add ("type", type); 
		// The level is added only for 0 or above, so the default -1 leaves the key out.
		if(levelNum >= 0)
			mapToSend.Add ("level", levelNum);
		DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(_GAME_ACTION, mapToSend);
	}
}
