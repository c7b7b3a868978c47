/*
 * Runs level 7 as a scroller whose tube ambience follows Dory's speed boosts. At Start it posts
 * the ambience, sets AmbSwitch to 2 and stops it again. Each speed-boost signal then switches the
 * parameter and plays an enter or exit sound.
 */
using UnityEngine;

public class LevelManager_7 : LevelManager_Scroller
{
  public override void Start()
  {
    _levelMusicEvent		= "MX/Music_Level7";
    _levelAmbienceEvent	= "SFX/Ambis/TankHallwaysTube";
    base.Start();

    Fabric.EventManager.Instance.PostEvent("SFX/Ambis/TankHallwaysTube");
    Fabric.EventManager.Instance.SetParameter("SFX/Ambis/TankHallwaysTube", "AmbSwitch", 2, null);
    Fabric.EventManager.Instance.PostEvent("SFX/Ambis/TankHallwaysTube", Fabric.EventAction.StopSound);

    _disposer.Connect<bool>(Singleton<DoryController>.Instance.speedBoostSignal, AdjustAmbientAudio);
  }

  void AdjustAmbientAudio(bool inCurrent)
  {
    // A true signal (Dory in the current) sets AmbSwitch to 4 and plays the enter sound; false
    // sets it back to 2 and plays the exit sound.
    Fabric.EventManager.Instance.SetParameter("SFX/Ambis/TankHallwaysTube", "AmbSwitch", inCurrent ? 4 : 2, null);
    if(inCurrent)
    {
      Fabric.EventManager.Instance.PostEvent("SFX/Tanks/DoryEntersTube");
    }
    else
    {
      Fabric.EventManager.Instance.PostEvent("SFX/Tanks/DoryExitsTube");
    }
  }
}
