/*
 * Runs level 4 as a collection level: it sets its audio, unblocks a zone when the first prop
 * moment is tested, and ends the level through its own prop outro.
 */
using UnityEngine;

public class LevelManager_4 : LevelManager_Collection
{
  public ZoneUnlockSystem m_prop1TestZoneToUnlock;

  public override void Start()
  {
    _levelMusicEvent    = "MX/Music_Level4";
    _levelAmbienceEvent = "SFX/Ambis/ReefAmbiLoop_Low";

    base.Start();
  }

  protected override void TestPropMoment1()
  {
    base.TestPropMoment1();

    // Unblock Zone
    m_prop1TestZoneToUnlock.UnblockZone();
  }

  protected override void LastItemFoundHandler()
  {
    // Waits one second after the last item is found; PlayPropOutro then also runs the level exit.
    LeanTween.delayedCall(1, PlayPropOutro);
  }

  public override void PlayPropOutro()
  {
  	base.PlayPropOutro();
  	DoryLevelExitCompleteHandler();
  }
}
