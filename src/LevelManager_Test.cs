/*
 * Test level manager that marks the game type as Test, logs Start and BeginGame, and on Dory's
 * entrance points the camera at her child "DoryCameraTarget" before base handling.
 */
using UnityEngine;
using Bombe;

public class LevelManager_Test : LevelManager
{
  public override void Start ()
  {
    Debug.Log ("LevelManager_Test::Start() ");
    Singleton<GameManager>.Instance.m_currentGameType = GameManager.GameType.Test;
    base.Start();
  }

  protected override void BeginGame()
  {
    Debug.Log ("LevelManager_Test::BeginGame() ");
    base.BeginGame();
  }

  protected override void DoryLevelEntranceCompleteHandler()
  {
    // Set/Update the Camera's target to Dory's latest GameObject
    Singleton<DoryCameraController>.Instance.m_currentCameraTarget = Singleton<DoryController>.Instance.gameObject.transform.Find("DoryCameraTarget");
    base.DoryLevelEntranceCompleteHandler();
  }
}
