/*
 * Level twelve start-up with kelp forest ambience; the level outro also stops that ambience event.
 */
using UnityEngine;
using Fabric;

public class LevelManager_12 : LevelManager_Scroller
{
	public override void Start ()
    {
        _levelMusicEvent = "MX/Music_Level12";
        _levelAmbienceEvent = "SFX/Ambis/KelpForest";
        base.Start();
	}

    public override void PlayLevelOutro()
    {
        base.PlayLevelOutro();
        EventManager.Instance.PostEvent(_levelAmbienceEvent, EventAction.StopSound);
    }
}
