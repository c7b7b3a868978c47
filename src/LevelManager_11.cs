/*
 * Level eleven start-up with pipe maze ambience; its level outro also stops the current ambience
 * loop on each PlayFabricOnObject named CurrentSFX.
 */
using UnityEngine;
using Fabric;

public class LevelManager_11 : LevelManager_Scroller
{
    public override void Start()
    {
        _levelMusicEvent = "MX/Music_Level11";
        _levelAmbienceEvent = "SFX/Ambis/PipeMaze";

        base.Start();
    }

    public override void PlayLevelOutro()
    {
        base.PlayLevelOutro();

        PlayFabricOnObject[] objs = FindObjectsOfType<PlayFabricOnObject>();
        for (int i = 0; i < objs.Length; ++i)
        {
            // Matched by object name, so only emitters named exactly CurrentSFX are silenced.
            if (objs[i].gameObject.name == "CurrentSFX")
            {
                Fabric.EventManager.Instance.PostEvent("SFX/3DEmitters/CurrentAmbiLoop", EventAction.StopSound, objs[i].gameObject);
            }
        }
    }
}
