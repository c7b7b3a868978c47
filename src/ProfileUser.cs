/*
 * Keeps the current user profile as a static instance and stores each profile as a JSON string in
 * PlayerPrefs under "user_" plus its index. Loading parses the name and achievements; saving
 * rebuilds the string around AchievementManager.ToJson. Most static methods read _instance, so a
 * user must be loaded first, which GetCurrentUser does on demand.
 */
using SimpleJSON;
using UnityEngine;

public class ProfileUser {

	private static ProfileUser _instance;

	public string m_userName;
	private int _userIndex;

	public AchievementManager m_achievementManager;


	public ProfileUser(int aIndex) {
		_userIndex = aIndex;


		// Index -1 or a missing key gives a blank profile with a null name.
		if (_userIndex > -1 && ProfileExists(_userIndex)) {
			string jsonString = PlayerPrefs.GetString("user_" + _userIndex);

			JSONNode rootNode = JSON.Parse(jsonString);

			m_userName = rootNode["UserName"];
			m_achievementManager = new AchievementManager(rootNode["Achievements"]);
		} else {
			m_achievementManager = new AchievementManager();
		}
	}

	public static bool ProfileExists(int aUserIndex) {
		return PlayerPrefs.HasKey("user_" + aUserIndex);
	}

	public static void SaveCurrentUser() {
		string jsonStr;

		// Yields {"Achievements":{...},"UserName":"..."}; backslashes are escaped before quotes,
		// since the reverse order would double the backslash just added in front of each quote.
		jsonStr = "{"
		+ BuildJsonString("\"Achievements\":", "{" + _instance.m_achievementManager.ToJson())
		+ "},\"UserName\":\"" + (_instance.m_userName ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";

		PlayerPrefs.SetString("user_" + _instance._userIndex, jsonStr);
	}

	public static void CreateProfile(string userName, AchievementManager achievements) {
		string jsonStr;

		jsonStr = "{"
		+ BuildJsonString("\"Achievements\":", "{" + achievements.ToJson())
		+ "},\"UserName\":\"" + userName + "\"}";

		// Writes to the slot of the currently loaded user, not to a new index.
		PlayerPrefs.SetString("user_" + _instance._userIndex, jsonStr);
	}

	public static void ResetUserData() {
		LoadUserData(_instance._userIndex);
	}

	public static void LoadUserData(int aIndex) {
		_instance = new ProfileUser(aIndex);
	}

	public static void ClearUserData(int aIndex) {
		// Loads a blank profile, moves it to the given slot and saves it, replacing whatever that
		// slot stored.
		LoadUserData(-1);
		_instance._userIndex = aIndex;
		SaveCurrentUser();
	}

	string GetSaveFilePath() {
		return GetSaveFilePath(_userIndex);
	}


	static string GetSaveFilePath(int aUserIndex) {
		return Application.dataPath + "/Resources/SaveData/User_" + aUserIndex + ".s2";
	}

	public static string GetUserName(int aUserIndex) {
		string jsonString = PlayerPrefs.GetString("user_" + aUserIndex);

		JSONNode rootNode = JSON.Parse(jsonString);
		if (rootNode == null)
			return null;

		return rootNode["UserName"];
	}

	public static string GetUserName() {
		return _instance.m_userName;
	}

	public static ProfileUser GetCurrentUser() {
		if (_instance == null) {
			LoadUserData(6);
		}

		return _instance;
	}

	public static string BuildJsonString(string aName, string aContent) {
		return aName + aContent;
	}
}
