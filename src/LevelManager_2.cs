/*
 * Names level two's music and reef ambience events, then runs the collection-level start-up.
 */
using UnityEngine;

public class LevelManager_2 : LevelManager_Collection
{
    public override void Start()
    {
        _levelMusicEvent = "MX/Music_Level2";
        _levelAmbienceEvent = "SFX/Ambis/ReefAmbiLoop";
        base.Start();
    }
}
