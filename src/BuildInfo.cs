/*
 * Holds store identifiers, version strings and build numbers as public static fields, one group
 * each for iOS, tvOS, the Amazon app store and Google Play, plus a second Google Play identifier.
 */
using UnityEngine;

public class BuildInfo
{
	public static string		IOS_BUNDLE_ID = "com.disneydigitalbooks.findingdory";

	/// <summary>
	/// Version and build number are separate fields for each platform, so either can be raised
	/// without the other.
	/// </summary>
	public static string		IOS_BUNDLE_VERSION = "1.2";
	public static string 		IOS_BUILD_NUMBER = "40";
	

	public static string		TVOS_BUNDLE_VERSION = "1.2";
	public static string 		TVOS_BUILD_NUMBER = "15";

// Amazon app store version settings
	public static string		AMAZON_BUNDLE_IDENTIFIER = "com.disneydigitalbooks.findingdory_ama";	
	public static string 		AMAZON_BUNDLE_VERSION = "1.11";
	public static int 			AMAZON_BUILD_NUMBER = 6;

	public static string		GOOGLE_BUNDLE_IDENTIFIER = "com.disneydigitalbooks.findingdory_goo";	// Distinct bundle identifier for Google Play regional build (needed to allow multiple regions to be available at once from the Play Store) 
	public static string		GOOGLE_BUNDLE_VERSION = "1.2";
	public static int 			GOOGLE_BUILD_NUMBER = 12;	// This build identifier needs to be different From the master US one but doesn't need to match.


	public static string		S2_GOOGLE_BUNDLE_IDENTIFIER	= "com.bravavel.findingdory";		// Google Play unique identifier to use for LANNEVAN-flavored testing builds

}
