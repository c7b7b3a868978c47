/*
 * Runs level 3 as a scroller in which a chaser, m_mrRay (an AttachToScreenEdge), follows Dory at a
 * horizontal offset. Start sets the music and ambience, subscribes to Dory's hit and speed-boost
 * signals and to the mid-game prop moment, and parks the ray off-screen, disabled. BeginGame
 * tweens it into place. Each frame Update moves the offset, and hits and boosts adjust it further.
 * Reaching m_maxRayX, or Dory falling off the screen edge, pushes the ray away until checkpoint
 * recovery completes.
 */
using UnityEngine;
using System.Collections;
using Bombe;

public class LevelManager_3 : LevelManager_Scroller
{
	public AttachToScreenEdge m_mrRay;
  public float m_mrRayContinualXAdjustment = -0.01f;
	/// <summary>
	/// Offset bounds: at or below m_minRayX the offset is clamped, and at or above m_maxRayX Update
	/// calls MrRayEscaped.
	/// </summary>
	public float m_minRayX;
	public float m_maxRayX;
	public float m_moveRayForward = 0.5f;
  public float m_moveRayBackward = 0.5f;

  public PropMoment m_midGamePropMoment;

	public override void Start()
  {
    _levelMusicEvent		= "MX/Music_Level3";
    _levelAmbienceEvent = "SFX/Ambis/ReefAmbiLoop";
    base.Start();

    _doryOnlySwimRight = true;
    _disposer.Connect(Singleton<DoryController>.Instance.m_sigDoryHit, OnDoryHit);
    _disposer.Connect<bool>(Singleton<DoryController>.Instance.speedBoostSignal, OnDorySpeedBoost);

    _disposer.Connect(m_midGamePropMoment.m_momentStarted, OnPropMomentStarted);
    _disposer.Connect(m_midGamePropMoment.m_momentEnded, OnPropMomentEnded);

    // This is the viewport's left edge at its vertical middle, at the ray's depth, moved 10 world
    // units further left so the ray starts outside the view; it stays disabled until MrRayIntro's
    // tween ends.
    Vector3 rayPosition = m_mrRay.m_camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, m_mrRay.m_offset.z));
    rayPosition.x += -10;
    m_mrRay.transform.position = rayPosition;
    m_mrRay.enabled = false;

	}

  protected override void BeginGame()
  {
    base.BeginGame();

    StartCoroutine(MrRayIntro());
  }

  void OnPropMomentStarted()
  {
    m_mrRay.enabled = false;
    // Tracking stops and the ray slides 50 local units out over 3 s; OnPropMomentEnded slides it
    // back 50 from wherever it then is and re-enables tracking only once that tween completes.
    LeanTween.moveLocalX(m_mrRay.gameObject, m_mrRay.transform.localPosition.x + 50, 3);
  }

  void OnPropMomentEnded()
  {
    LeanTween.moveLocalX(m_mrRay.gameObject, m_mrRay.transform.localPosition.x - 50, 3).setOnComplete(() => 
    {
      m_mrRay.enabled = true;
    });
  }

  IEnumerator MrRayIntro()
  {
    // Waits one frame and then half a second; the ray and Dory's user control are enabled only
    // when the 2 s ease-out tween to GetTargetPosition completes.
    yield return null;
    yield return new WaitForSeconds(0.5f);
    LeanTween.moveLocal(m_mrRay.gameObject, m_mrRay.GetTargetPosition(), 2).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
    {
      m_mrRay.enabled = true;
      Singleton<DoryController>.Instance.SetIsUserControlled(true);
    });
  }
	
	protected override void Update()
	{
    base.Update();
    // The offset drifts by m_mrRayContinualXAdjustment per second: with the default -0.01, an
    // offset of 1.0 becomes 0.99 after one second, until it is clamped at m_minRayX.
    m_mrRay.m_offset.x += m_mrRayContinualXAdjustment*Time.deltaTime;
    
    // Ensure the Ray does not go off the boundary of the left side of the screen
    if(m_mrRay.m_offset.x <= m_minRayX)
    {
      m_mrRay.m_offset.x = m_minRayX;
    }
    // If the Ray is too close, Dory is caught
    else if(m_mrRay.m_offset.x >= m_maxRayX)
    {
      MrRayEscaped();
    }
	}

  public override void DoryFellOffScreenEdgeHandler()
  {
    base.DoryFellOffScreenEdgeHandler();
    // After the base handling, the ray is pushed away the same way as when it catches up.
    MrRayEscaped();
  }

  public void MrRayEscaped()
  {
    // The handler fires once, resetting the offset to 0 when recovery completes; until then the
    // offset sits at three times the limit, e.g. m_maxRayX 4 gives 12.
    Singleton<ScrollingCameraManager>.Instance.checkpointRecoveryCompleteSignal.Connect(CheckpointRecoveryCompleteHandler).Once();
    m_mrRay.m_offset.x = m_maxRayX*3;
  }

  void CheckpointRecoveryCompleteHandler()
  {
    m_mrRay.m_offset.x = 0;
  }

  void OnDoryHit()
	{
		// Each hit brings the ray m_moveRayForward closer to m_maxRayX: with the default 0.5, an
		// offset of 1.0 becomes 1.5.
		m_mrRay.m_offset.x += m_moveRayForward;
	}

  void OnDorySpeedBoost(bool isEnter)
  {
    // Only the start of a boost matters: it snaps the ray back to m_minRayX, and the end of the
    // boost is ignored.
    if(isEnter)
    {
      m_mrRay.m_offset.x = m_minRayX;
    }
  }

  public override void PlayPropOutro()
  {
  	base.PlayPropOutro();
    m_mrRay.enabled = false;
    LeanTween.moveLocalX(m_mrRay.gameObject, m_mrRay.transform.localPosition.x + 50, 3);
  }

  public override void DoryLevelExitCompleteHandler()
  {
    base.DoryLevelExitCompleteHandler();
    // The stingray migration loop starts once Dory finishes leaving the level; PlayLevelOutro
    // stops it.
    Fabric.EventManager.Instance.PostEvent("SFX/Ambis/StingrayMigrationLoop");
  }

  public override void PlayLevelOutro()
  {
    base.PlayLevelOutro ();
    Fabric.EventManager.Instance.PostEvent("SFX/Ambis/StingrayMigrationLoop", Fabric.EventAction.StopSound);
  }
}
