/*
 * The active locale. m_regionPrefix is the language folder and asset-bundle variant ("en" is the
 * only locale shipped); m_regionCode and m_fullRegionCode name the region for analytics.
 */
public static class LocalizationUtil
{
	public static string m_regionPrefix = "en";
	public static string m_regionCode = "US";
	public static string m_fullRegionCode = "en_US";
}
