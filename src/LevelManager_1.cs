/*
 * Names level one's music and reef ambience events, then runs the scroller start-up.
 */
using UnityEngine;

public class LevelManager_1 : LevelManager_Scroller
{
    public override void Start()
    {
        _levelMusicEvent = "MX/Music_Level1";
        _levelAmbienceEvent = "SFX/Ambis/ReefAmbiLoop";
        base.Start();
    }
}
