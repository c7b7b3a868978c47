/*
 * BuildJsonString writes the start of one JSON string member, "key":"value without its closing
 * quote: AchievementManager.ToJson closes each member itself with "\",".
 */
public static class Utils
{
	public static string BuildJsonString(string key, string value)
	{
		return "\"" + key + "\":\"" + value;
	}
}
