/*
 * Base manager for collection levels. Start marks the game type as Collect and connects the
 * CollectionManager's last-item signal before base setup. BeginGame shows the collection HUD. When
 * the last item is found, the level plays the prop outro and then exits.
 */
using UnityEngine;
using Bombe;

public class LevelManager_Collection : LevelManager
{
  public override void Start()
  {
    Singleton<GameManager>.Instance.m_currentGameType = GameManager.GameType.Collect;

    // Connect Level Objective Completed
    var collectionManager = GetComponent<CollectionManager>();
    // Connected once; subclasses can override LastItemFoundHandler, as LevelManager_4 does to add
    // a delay.
    collectionManager.lastItemFoundSignal.Connect(LastItemFoundHandler).Once();

    base.Start();
  }

  protected override void BeginGame()
  {
    base.BeginGame();

    Singleton<CollectionManager>.Instance.ShowHUD ();
  }

  protected override void DoryLevelEntranceCompleteHandler()
  {
    // Set/Update the Camera's target to Dory's latest GameObject
    Singleton<DoryCameraController>.Instance.m_currentCameraTarget = Singleton<DoryController>.Instance.gameObject.transform.Find("DoryCameraTarget");
    base.DoryLevelEntranceCompleteHandler();
  }

  protected virtual void LastItemFoundHandler()
  {
    // By default the outro and the exit handler run back to back in the same call.
    PlayPropOutro();
    DoryLevelExitCompleteHandler();
  }
}
