/*
 * Scroller level whose only customisation is its music and ambience event names.
 */
using UnityEngine;

public class LevelManager_6 : LevelManager_Scroller
{
  public override void Start()
  {
    _levelMusicEvent		= "MX/Music_Level6";
    _levelAmbienceEvent = "SFX/Ambis/KelpForest";
    base.Start();
  }
}
