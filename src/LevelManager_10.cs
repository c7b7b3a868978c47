/*
 * Level ten start-up: names music and quarantine ambience, records level value 9, and ties the
 * quarantine ambience switch and tube sounds to the character's speed-boost signal.
 */
using UnityEngine;

public class LevelManager_10 : LevelManager_Scroller
{
    public override void Start()
    {
        _levelMusicEvent = "MX/Music_Level10";
        _levelAmbienceEvent = "SFX/Ambis/Quarantine";

        base.Start();

        // Written after base.Start, so the analytics call there sees the earlier value;
        // JumpMechanic compares against 9.
        GlobalSettings.level._ = 9;

        Fabric.EventManager.Instance.PostEvent("SFX/Ambis/Quarantine");
        Fabric.EventManager.Instance.SetParameter("SFX/Ambis/Quarantine", "AmbSwitch", 2f);
        Fabric.EventManager.Instance.PostEvent("SFX/Ambis/Quarantine", Fabric.EventAction.StopSound);

        _disposer.Connect<bool>(DoryController.Instance.speedBoostSignal, AdjustAmbientAudio);
    }

    void AdjustAmbientAudio(bool inCurrent)
    {
        // AmbSwitch 4 while inside a current, 2 otherwise.
        Fabric.EventManager.Instance.SetParameter("SFX/Ambis/Quarantine", "AmbSwitch", (inCurrent ? 4f : 2f));

        if (inCurrent)
            Fabric.EventManager.Instance.PostEvent("SFX/Tanks/DoryEntersTube");
        else
            Fabric.EventManager.Instance.PostEvent("SFX/Tanks/DoryExitsTube");
    }
}
