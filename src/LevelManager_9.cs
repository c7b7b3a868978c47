/*
 * Level 9 scroller that keeps the BaileyEcholocationController on its own GameObject disabled from
 * Start until the game-begin voiceover has finished.
 */
using UnityEngine;

public class LevelManager_9 : LevelManager_Scroller
{
  public override void Start()
  {
    _levelMusicEvent		= "MX/Music_Level9";
    _levelAmbienceEvent = "SFX/Ambis/PipeMaze";

    base.Start();

    GetComponent<BaileyEcholocationController>().enabled = false;
  }

  protected override void GameBeginFabricVOCompleted()
  {
    base.GameBeginFabricVOCompleted();
    GetComponent<BaileyEcholocationController>().enabled = true;
  }
}
