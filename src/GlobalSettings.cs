/*
 * Holds game-wide static state and creates one persistent GlobalSettings object the first time any
 * static member is touched during play. That object advances the animated time scale each frame
 * and mutes audio while the app is unfocused. The level value writes every change back to the
 * saved game info.
 */
using Bombe;
using UnityEngine;

public class GlobalSettings : MonoBehaviour {
	public static  GlobalSettings instance { get; private set; }
	public static  Value<int> collectables{ get; private set; }
	public static Value<int> level{ get; private set; }

	public static string regionPrefix = "US";
	public static string localizationPath = "Localization";

	public static AnimatedFloat timeScale = new AnimatedFloat(1, OnTimeScaleChange);
	public static Value<bool> isPaused = new Value<bool>(false);

	public static string mostRecentLevelName = "Level1Scene";
	public static int numStarsEarned = 3;
	public static int finalLevelScore = 123;
	public static float finalBubblePercent = 0.25f;

	public static GameInfo m_gameInfo;

	public static bool m_debug = true;
	public static bool m_playingIntro = false;
	public static GameInfo.LevelState m_currLevelState = GameInfo.LevelState.locked;
	public static bool iOSMusicPlayerPlaying = false;


	static GlobalSettings() {
		// Outside play mode, or once an instance exists, nothing is created, so collectables,
		// level and m_gameInfo keep their null defaults.
		if (!Application.isPlaying || instance != null) {
			return;
		}

		GameObject go = new GameObject("GlobalSettings");
		instance = go.AddComponent<GlobalSettings>();

		collectables = new Value<int>(0);

		m_gameInfo = new GameInfo();

		// Starts from the saved last-played level; every later change is stored and saved at once.
		level = new Value<int>(m_gameInfo.m_lastPlayedLevel, delegate (int newVal, int oldVal) {
			m_gameInfo.m_lastPlayedLevel = newVal;
			m_gameInfo.SaveData();
		});

		DontDestroyOnLoad(go);

		AudioOverridePlugin.OverrideMute();
	}

	// Update is called once per frame
	public void Update() {
		float dt = Time.deltaTime;
		// Time.deltaTime is already scaled by Time.timeScale, which this animation itself sets
		// through OnTimeScaleChange.
		timeScale.Update(dt);
	}

	void OnApplicationFocus(bool focusStatus) {
		if (!focusStatus) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
			AudioOverridePlugin.OverrideMute();
		}
	}

	void OnApplicationQuit() {
		Debug.Log("Cleaning Cache: " + Caching.CleanCache());
	}

	public static void OnTimeScaleChange(float nNewVal, float nOldVal) {
		Time.timeScale = nNewVal;
	}
}
