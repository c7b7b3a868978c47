/*
 * Base controller for a level's flow, subclassed per level to supply music and ambience event
 * names. Start prepares helper components and parks the character inactive at the spawn point;
 * HandleDebugOptions then chooses the intro cutscene or goes straight to BeginGame, which slides
 * the character in from the left, returns control, shows the HUD and starts the tutorial. Update
 * first waits for the opening voice line to finish, then plays an idle voice line every 15 seconds
 * while idle checking is on. Prop and level outros take control away and hand off to their
 * cutscenes or complete the game.
 */
using UnityEngine;
using Fabric;
using Bombe;
using System;

public class LevelManager : MonoBehaviour 
{
    public enum LevelDebugOptions
    {
        DebugDisabled = 0,
        SkipIntro,
        TestFlexibleSpawn,
        TestPropMoment1,
        TestPropMoment2,
        TestLevelOutro
    }

    private const float IDLE_WAIT_TIME = 15f;

    public float m_currentForce = 10f;
    public string m_gameBeginFabricVO = string.Empty;
    public LevelDebugOptions m_debugOption;
    public GameObject m_dorySpawnLocation;
    public PropMoment[] m_propMoments;
    public GameObject m_introCutscene;
    public GameObject m_propOutroCutscene;
    public GameObject m_levelOutroCutscene;
    public TutorialController m_tutorial;
    
    /// <summary>
    /// Exposed read-only; subclasses such as LevelManager_13 set it to restrict swimming direction.
    /// </summary>
    protected bool _doryOnlySwimRight = false;
    public bool m_doryOnlySwimRight { get { return _doryOnlySwimRight; } }

    protected string _levelMusicEvent = string.Empty, _levelAmbienceEvent = string.Empty;
    protected string[] _genericIdleVOEvents = new string[] { "DX/General/Idle2",
                                                             "DX/General/Idle4" };
    public string[] m_idleVOEvent;

    /// <summary>
    /// Starts true so Update goes straight to idle timing; BeginGame sets it false only after
    /// posting the opening voice line.
    /// </summary>
    protected bool _hasGameBeginFabricVOCompleted = true;
    protected bool _checkIdle = false;
    protected float _idleTime = 0f;
    protected bool _hasLevelBegun = false;
    public string m_musicEventName { get { return _levelMusicEvent; } }
    public string m_ambienceEventName { get { return _levelAmbienceEvent; } }

    protected Disposer _disposer;
    protected Script _script;

    public bool checkIdle
    {
        get
        {
            return _checkIdle;
        }
        // Every assignment, even of the same value, restarts the idle countdown.
        set
        {
            _checkIdle = value;
            _idleTime = 0f;
        }
    }

    public virtual void Awake()
    {
        if (!GlobalSettings.m_debug)
        {
            m_debugOption = LevelDebugOptions.DebugDisabled;
        }

        m_debugOption = LevelDebugOptions.DebugDisabled;
    }

    public virtual void Start()
    {
        DMOAnalyticsWrapper.StartLevel(GlobalSettings.level._);

        // Reuses components already on the object and adds them only when absent, so subclasses
        // can rely on _disposer and _script after base.Start.
        _disposer = gameObject.GetComponent<Disposer>();
        if (!_disposer)
            _disposer = gameObject.AddComponent<Disposer>();

        _script = gameObject.GetComponent<Script>();
        if (!_script)
            _script = gameObject.AddComponent<Script>();

        if (m_dorySpawnLocation != null)
        {
            DoryController.Instance.gameObject.transform.position = m_dorySpawnLocation.transform.position;
        }

        // The character stays inactive until PlayDoryLevelEntrance or
        // DoryLevelEntranceCompleteHandler reactivates it.
        DoryController.Instance.gameObject.SetActive(false);
        m_propOutroCutscene.SetActive(false);
    }

    protected virtual void Update()
    {
        if (!_hasGameBeginFabricVOCompleted)
        {
            // Polled each frame: once the event stops reporting active, the opening line counts as
            // finished and idle timing begins from zero.
            if (!EventManager.Instance.IsEventActive(m_gameBeginFabricVO))
            {
                // Fabric vo SHOULD be complete, but it's not.
                GameBeginFabricVOCompleted();
            }
        }
        else if (checkIdle)
        {
            _idleTime += Time.deltaTime;

            // At 15 s of accumulated idle time, e.g. 900 frames at 60 fps, one voice line is
            // played and the timer restarts.
            if (_idleTime >= IDLE_WAIT_TIME)
            {
                if (m_idleVOEvent.Length > 0)
                    EventManager.Instance.PostEvent(m_idleVOEvent[UnityEngine.Random.Range(0, m_idleVOEvent.Length)]);
                else
                    Singleton<DoryLipSyncController>.Instance.PlayLipSyncRandom(_genericIdleVOEvents);

                _idleTime = 0;
            }
        }
    }

    protected virtual void GameBeginFabricVOCompleted()
    {
        _idleTime = 0f;
        _hasGameBeginFabricVOCompleted = true;
    }

    public void HandleDebugOptions()
    {
        // Only the debug options start the music here; DebugDisabled goes to the intro cutscene
        // without it.
        if (m_debugOption != LevelDebugOptions.DebugDisabled)
            PlayBGM();

        switch (m_debugOption)
        {
            case LevelDebugOptions.DebugDisabled:
                PlayIntro();
                break;
            case LevelDebugOptions.SkipIntro:
                SkipIntro();
                break;
            case LevelDebugOptions.TestFlexibleSpawn:
                TestFlexibleSpawn();
                break;
            case LevelDebugOptions.TestPropMoment1:
                TestPropMoment1();
                break;
            case LevelDebugOptions.TestPropMoment2:
                TestPropMoment2();
                break;
            case LevelDebugOptions.TestLevelOutro:
                TestLevelOutro();
                break;
        }
    }

    protected void PlayIntro()
    {
        m_introCutscene.GetComponent<IntroCutscene>().Play();
    }

    protected void SkipIntro()
    {
        try
        {
            if (m_introCutscene != null)
            {
                Destroy(m_introCutscene);
            }
        }
        catch (Exception)
        {
            // Destroy() calls are buffered. 
            // Ignore errors here, because they may result as a intro cutscene has already been destroyed.
        }

        // Test game types skip the random prop selection.
        if (GameManager.Instance.m_currentGameType != GameManager.GameType.Test)
        {
            // DF-5012 Prop selection now happens at the start of the level so debug skip intro uses the same pattern.
            PropManager.DebugSelectPropsRandomly();
        }

        BeginGame();
    }

    protected virtual void TestFlexibleSpawn()
    {
        SkipIntro();

        // Runs after SkipIntro, so the move overrides the spawn position; for this option
        // BeginGame has already skipped the entrance slide.
        if (GameManager.Instance.m_currentGameType != GameManager.GameType.Scroller)
        {
            GameObject flexibleSpawnLocation = GameObject.Find("FlexibleSpawnLocation");
            if (flexibleSpawnLocation == null)
            {
                Debug.LogError("You can't use the debug option TestFlexibleSpawn without having a corresponding FlexibleSpawnLocation game object in the scene.");
                return;
            }

            DoryController.Instance.gameObject.transform.position = flexibleSpawnLocation.transform.position;
        }
    }

    protected virtual void TestPropMoment1()
    {
        SkipIntro();

        if (GameManager.Instance.m_currentGameType != GameManager.GameType.Scroller)
        {
            GameObject prop1SpawnLocation = GameObject.Find("Prop1SpawnLocation");
            if (prop1SpawnLocation == null)
            {
                Debug.LogError("You can't use the debug option TestPropMoment1 without having a corresponding Prop1SpawnLocation game object in the scene.");
                return;
            }

            DoryController.Instance.gameObject.transform.position = prop1SpawnLocation.transform.position;
        }
    }

    protected virtual void TestPropMoment2()
    {
        Destroy(m_introCutscene);
        PropManager.DebugSelectPropsRandomly();

        // Outro setup and the exit handler run back to back, so the prop outro cutscene plays
        // without any level play.
        PlayPropOutro();

        DoryLevelExitCompleteHandler();
    }

    public virtual void PlayPropOutro()
    {
        checkIdle = false;

        // Closes the analytics level opened in Start.
        DMOAnalyticsWrapper.EndLevel(GlobalSettings.level._, false);

        DoryController.Instance.SetIsUserControlled(false);
    }

    public virtual void TestLevelOutro()
    {
        Destroy(m_introCutscene);
        PlayLevelOutro();
    }

    public virtual void PlayLevelOutro()
    {
        // Without an outro cutscene the game completes immediately and control is left as it was.
        if (m_levelOutroCutscene == null)
        {
            GameManager.Instance.GameComplete();
            return;
        }

        DoryController.Instance.SetIsUserControlled(false);

        m_levelOutroCutscene.SetActive(true);

        // The Cameras child is enabled separately before Play, as DoryLevelExitCompleteHandler
        // does for the prop outro.
        m_levelOutroCutscene.transform.Find("Cameras").gameObject.SetActive(true);

        m_levelOutroCutscene.GetComponent<LevelOutroCutscene>().Play();
    }

    protected virtual void BeginGame()
    {
        GlobalSettings.mostRecentLevelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        DoryController.Instance.UnpauseAnimator();
        checkIdle = true;

        // The opening voice line waits 3 s; only the normal and skip-intro paths play it, other
        // debug options mark it finished at once.
        LeanTween.delayedCall(3f, () =>
            {
                if (m_debugOption == LevelDebugOptions.DebugDisabled || m_debugOption == LevelDebugOptions.SkipIntro)
                {
                    EventManager.Instance.PostEvent(m_gameBeginFabricVO);
                    _hasGameBeginFabricVOCompleted = false;
                }
                else
                {
                    GameBeginFabricVOCompleted();
                }
            });

        if (m_debugOption == LevelDebugOptions.DebugDisabled || m_debugOption == LevelDebugOptions.SkipIntro)
        {
            PlayDoryLevelEntrance();
        }
        else
        {
            DoryLevelEntranceCompleteHandler();
        }
    }

    private void PlayDoryLevelEntrance()
    {
        // Starts 15 units left of the spawn point and tweens only x back to it over 2 s; a spawn
        // at x 20 begins at x 5. The collider is off and the camera target cleared for the slide.
        DoryController.Instance.gameObject.transform.position = new Vector3(m_dorySpawnLocation.transform.position.x - 15, m_dorySpawnLocation.transform.position.y, m_dorySpawnLocation.transform.position.z);
        DoryController.Instance.gameObject.SetActive(true);
        DoryController.Instance.SetIsUserControlled(false);
        DoryController.Instance.EnableInvincibility(0.5f);
        DoryController.Instance.ForceStandardRotation(true, true, 0.5f);
        DoryController.Instance.GetComponent<Collider2D>().enabled = false;

        DoryCameraController.Instance.m_currentCameraTarget = null;

        LeanTween.moveX(DoryController.Instance.gameObject, m_dorySpawnLocation.transform.position.x, 2f).setEase(LeanTweenType.easeOutQuad).setOnComplete(DoryLevelEntranceCompleteHandler);
    }

    protected virtual void DoryLevelEntranceCompleteHandler()
    {
        // The spawn marker is consumed here; PlayDoryLevelEntrance reads its position, so it must
        // still exist when the entrance begins.
        Destroy(m_dorySpawnLocation);

        ScoreManager.Instance.ShowHUD();

        DoryController.Instance.gameObject.SetActive(true);
        DoryController.Instance.SetIsUserControlled(true);
        DoryController.Instance.GetComponent<Collider2D>().enabled = true;

        if (m_tutorial != null)
        {
            // Debug test paths start play without the tutorial.
            if (m_debugOption == LevelDebugOptions.DebugDisabled || m_debugOption == LevelDebugOptions.SkipIntro)
            {
                m_tutorial.StartTutorial();
            }
        }
    }

    public void PlayBGM()
    {
        // Music only starts when DetectMusicPlayer reports no other player.
        if (!DetectMusicPlayer.Detect())
        {
            EventManager.Instance.PostEvent(m_musicEventName);
        }
    }

    private void OnApplicationFocus(bool isFocused)
    {
        // Only regaining focus is handled; the level music is then stopped or restarted to match
        // whether another player is active.
        if (!isFocused)
            return;
        
        bool musicPlaying = DetectMusicPlayer.Detect();
        if (musicPlaying)
        {
            // iOS reported a music player, and our DoryMusic is still probably playing, so stop
            if (EventManager.Instance.IsEventActive(m_musicEventName))
                EventManager.Instance.PostEvent(m_musicEventName, EventAction.StopSound);
        }
        else
        {
            // iOS reported no music player. If the DoryMusic event is not running, then start it.
            // This accounts for when another Amazon app starts playing music, and then something happens
            // on the iOS side, and the Amazon app stops playing music
            if (!EventManager.Instance.IsEventActive(m_musicEventName))
                PlayBGM();
        }
    }

    public virtual void DoryLevelExitCompleteHandler()
    {
        m_propOutroCutscene.SetActive(true);
        m_propOutroCutscene.transform.Find("Cameras").gameObject.SetActive(true);
        m_propOutroCutscene.GetComponent<PropOutroCutscene>().Play();
    }

    public void StartGame()
    {
        BeginGame();
    }

    public virtual void ResetToCheckpoint()
    {
        Debug.Log("GameManager::ResetToCheckpoint() ");
        // Stops the opening voice line so it does not continue over the restored checkpoint.
        EventManager.Instance.PostEvent(m_gameBeginFabricVO, Fabric.EventAction.StopSound);
    }
}
