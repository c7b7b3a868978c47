/*
 * Runs level 5 as a scroller in which a squid follower chases Dory by its horizontal offset. The
 * squid is parked off-screen and hidden at Start. Dory's first touch after the entrance reveals
 * its eyes. DorySwamPastSquid makes it emerge, plays a vocalization, makes Dory scared and runs
 * FollowerIntro, which activates it after 5 s. Update moves the offset only while
 * _followerShouldTrackDory is set. A catch or a fall off the edge kills Dory and hides the squid
 * until checkpoint recovery reruns the intro.
 */
using UnityEngine;
using Bombe;

public class LevelManager_5 : LevelManager_Scroller
{
  public AttachToScreenEdge m_squid;
  /// <summary>
  /// With the defaults, a squid starting at offset 0 reaches 18 after 60 s without hits; each hit
  /// adds 1.5, which cuts that time by 5 s.
  /// </summary>
  public float m_followerContinualXAdjustment = 0.3f;
  public float m_minFollowerX = -4;
  public float m_maxFollowerX = 18;
  public float m_moveFollowerForward = 1.5f;
  public float m_moveFollowerBackward = 0.6f;
  /// <summary>
  /// This gates Update: it is false after setup, during prop moments, and until FollowerIntro's
  /// delay has passed.
  /// </summary>
  private bool _followerShouldTrackDory;
  public Animator m_squidContainerAni;

  public PropMoment m_midGamePropMoment;

  public override void Start()
  {
    _levelMusicEvent		= "MX/Music_Level5";
    _levelAmbienceEvent = "SFX/Ambis/ReefAmbiLoop_Low";
    base.Start();

    _doryOnlySwimRight = true;
    _disposer.Connect(Singleton<DoryController>.Instance.m_sigDoryHit, OnDoryHit);
    _disposer.Connect<bool>(Singleton<DoryController>.Instance.speedBoostSignal, OnDorySpeedBoost);

    _disposer.Connect(m_midGamePropMoment.m_momentStarted, OnPropMomentStarted);
    _disposer.Connect(m_midGamePropMoment.m_momentEnded, OnPropMomentEnded);

    FollowerSetup();
  }

  protected override void BeginGame()
  {
    Debug.Log("LevelManager_5::BeginGame() ");
    base.BeginGame();
  }

  void OnPropMomentStarted()
  {
    _followerShouldTrackDory = false;
    // The offset is reset to m_minFollowerX, so tracking resumes from there once the moment ends.
    m_squid.m_offset.x = m_minFollowerX;
  }

  void OnPropMomentEnded()
  {
    _followerShouldTrackDory = true;
  }

  void FollowerSetup()
  {
    // The squid is parked 12 world units left of the viewport's left edge at its own depth, then
    // deactivated with tracking stopped.
    Vector3 followerPosition = m_squid.m_camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, m_squid.m_offset.z));
    followerPosition.x += -12;
    m_squid.transform.position = followerPosition;

    m_squid.gameObject.SetActive(false);
    _followerShouldTrackDory = false;
  }

  void FollowerIntro()
  {
    Debug.Log("LevelManager_5::FollowerIntro() ");
    // The component is enabled at once, but the GameObject stays inactive until the delayed call.
    m_squid.enabled = true;

    // Delay Start for Animator
    LeanTween.delayedCall(5f, ()=>
    {
    	m_squid.gameObject.SetActive(true);
    	_followerShouldTrackDory = true;
    });
  }

  protected override void DoryLevelEntranceCompleteHandler()
  {
  	base.DoryLevelEntranceCompleteHandler ();
  	// Connected once per entrance, so only the first touch afterwards triggers the eye reveal.
  	Singleton<DoryController>.Instance.firstTouchCompleteSignal.Connect(FirstTouchCompleteHandler).Once();
  }
  void FirstTouchCompleteHandler()
  {
  	m_squidContainerAni.SetTrigger("EyesReveal");
  }

  public void DorySwamPastSquid()
  {
    m_squidContainerAni.SetTrigger("Emerge");
    Fabric.EventManager.Instance.PostEvent("SFX/Squid/Vocalizations", m_squid.transform.parent.gameObject);
    // Sets Dory's "Scared" animator layer to full weight.
    Singleton<DoryController>.Instance.animator.SetLayerWeight(Singleton<DoryController>.Instance.animator.GetLayerIndex("Scared"), 1);
    FollowerIntro();
  }

  protected override void Update()
  {
    base.Update();
    if(_followerShouldTrackDory == false)
    {
      return;
    }
    m_squid.m_offset.x += m_followerContinualXAdjustment*Time.deltaTime;
    
    // Ensure the Follower does not go off the boundary of the left side of the screen
    if(m_squid.m_offset.x <= m_minFollowerX)
    {
      m_squid.m_offset.x = m_minFollowerX;
    }
    // If the Follower is too close, Dory is caught
    else if(m_squid.m_offset.x >= m_maxFollowerX)
    {
      // The fell-off handler also runs SquidCaughtDory, which turns tracking off, so this branch
      // does not repeat on the following frames.
      DoryFellOffScreenEdgeHandler();
    }
  }

  public override void DoryFellOffScreenEdgeHandler ()
  {
    base.DoryFellOffScreenEdgeHandler ();
    SquidCaughtDory();
  }

  public void SquidCaughtDory()
  {
    Singleton<ScrollingCameraManager>.Instance.checkpointRecoveryCompleteSignal.Connect(CheckpointRecoveryCompleteHandler).Once();
    FollowerSetup();
    m_squid.m_offset.x = m_minFollowerX;
  }

  void CheckpointRecoveryCompleteHandler()
  {
    Debug.Log("Checkpoint Recovery Complete Handler");
    FollowerIntro();
    // The offset restarts at 0 at once, but the squid reappears and resumes tracking only after
    // FollowerIntro's 5 s delay.
    m_squid.m_offset.x = 0;
  }

  void OnDoryHit()
  {
  	m_squid.m_offset.x += m_moveFollowerForward;
  }

  void OnDorySpeedBoost(bool isEnter)
  {
    if(isEnter)
    {
      m_squid.m_offset.x = m_minFollowerX;
    }
  }

  public override void PlayPropOutro()
  {
    // This replaces the base outro without calling it: it stops idle checks, reports the level end
    // to analytics, removes Dory's control and stops the squid turning to face her.
    checkIdle = false;
    DMOAnalyticsWrapper.EndLevel (GlobalSettings.level._ , false);
  	Singleton<DoryController>.Instance.SetIsUserControlled(false);
    m_squid.GetComponentInParent<FaceDoryCameraDirection>().enabled = false;
  }
}
