/*
 * Level 8 scroller that sets its audio and, after the base prop outro stops the camera path, also
 * stops the HankLevel8Controller.
 */
using UnityEngine;

public class LevelManager_8 : LevelManager_Scroller
{
  public override void Start()
  {
  	_levelMusicEvent		= "MX/Music_Level8";
    _levelAmbienceEvent	= "SFX/Ambis/ReefAmbiLoop";
    base.Start();
  }

  public override void PlayPropOutro()
  {
    base.PlayPropOutro();
    Singleton<HankLevel8Controller>.Instance.Stop();
  }
}
