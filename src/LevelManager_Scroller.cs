/*
 * Base manager for side-scrolling levels, which needs a ScrollingCameraManager on the same object.
 * Awake marks the game type as Scroller, and Start stops the initial camera path before base
 * setup. The camera begins scrolling both in BeginGame and when Dory's entrance completes. The
 * test hooks jump the camera to configured path positions, and a fall off the screen edge kills
 * Dory by default.
 */
using UnityEngine;
using Bombe;

[RequireComponent(typeof(ScrollingCameraManager))]
public class LevelManager_Scroller : LevelManager
{
	/// <summary>
	/// Path and seek position that TestPropMoment1 jumps the camera to; the pair below serves
	/// TestFlexibleSpawn.
	/// </summary>
	public CameraPathAnimator m_propMoment1TestPath;
	public float m_propMoment1TestSeekPosition;

	public CameraPathAnimator m_flexibleSpawnTestPath;
	public float m_flexibleSpawnTestSeekPosition;

	public override void Awake()
  {
    base.Awake();
    Singleton<GameManager>.Instance.m_currentGameType = GameManager.GameType.Scroller;
  }

  public override void Start ()
  {
    Singleton<ScrollingCameraManager>.Instance.m_initialCameraPath.Stop();
    base.Start();
  }

  protected override void BeginGame()
  {
    base.BeginGame();
    // Connected without Once, so every fall off the edge reaches DoryFellOffScreenEdgeHandler,
    // including its overrides in levels 3 and 5.
    Singleton<DoryController>.Instance.doryFellOffScreenEdgeSignal.Connect(DoryFellOffScreenEdgeHandler);

    Singleton<ScrollingCameraManager>.Instance.Begin();
  }

  protected override void DoryLevelEntranceCompleteHandler()
  {
    // begin the level
    Singleton<ScrollingCameraManager>.Instance.Begin();
    base.DoryLevelEntranceCompleteHandler();
  }
  
  protected override void TestFlexibleSpawn()
  {
    base.TestFlexibleSpawn();
    Singleton<ScrollingCameraManager>.Instance.JumpToPosition(m_flexibleSpawnTestPath, m_flexibleSpawnTestSeekPosition);
  }

	protected override void TestPropMoment1()
	{
    base.TestPropMoment1();
    Singleton<ScrollingCameraManager>.Instance.JumpToPosition(m_propMoment1TestPath, m_propMoment1TestSeekPosition);
	}

  public override void PlayPropOutro()
  {
  	base.PlayPropOutro();

    // Stops whichever camera path is playing, so scrolling halts for the outro.
    Singleton<ScrollingCameraManager>.Instance.m_currentlyPlayingPath.Stop();
  }
  public virtual void DoryFellOffScreenEdgeHandler()
  {
    Singleton<DoryController>.Instance.DoryDied();
  }
}
