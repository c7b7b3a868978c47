/*
 * Tells whether another app's music player is playing, so the level music can stay off. The
 * device reports it into GlobalSettings.iOSMusicPlayerPlaying; off a device it stays false.
 */
public static class DetectMusicPlayer
{
	public static bool Detect()
	{
		return GlobalSettings.iOSMusicPlayerPlaying;
	}
}
