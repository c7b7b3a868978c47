/*
 * Runs the first level's bubble-collecting tutorial as a series of phase objects, each holding
 * Bubble children. A hand animator loops toward the first remaining bubble of the active phase;
 * BubbleCollected removes bubbles from the per-phase lists and advances phases, resuming the
 * scrolling camera on the last one and destroying the tutorial after it. A separate tutorial
 * camera copies the main camera's position every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;
using Fabric;

public class Level1Tutorial : TutorialController
{
    public Animator m_appleTVAnim;
    public Animator m_iOSAndroidAnim;

    public GameObject[] m_tutorialPhases;

    private Camera _tutorialCamera;
    private Script _tutorialScript;

    private Camera _mainCam;

    private bool _doingTutorial;
    private int _currPhase;

    private List<List<Bubble>> _tutorialPhaseBubbles = new List<List<Bubble>>();

    protected override void Awake()
    {
        base.Awake();

        _animator = m_iOSAndroidAnim;

        m_appleTVAnim.gameObject.SetActive(false);

        for (int i = 0; i < m_tutorialPhases.Length; i++)
        {
            // Lists are built before the phases are deactivated and include inactive bubbles; they
            // are working copies, so removing entries later leaves the scene objects alone.
            _tutorialPhaseBubbles.Add(new List<Bubble>(m_tutorialPhases[i].GetComponentsInChildren<Bubble>(true)));
            m_tutorialPhases[i].SetActive(false);
        }

        _tutorialCamera = gameObject.GetComponentInChildren<Camera>(true);
        _tutorialScript = gameObject.AddComponent<Script>();

        _mainCam = Camera.main;
    }

    public override void Start()
    {
        _tutorialCamera.transform.position = _mainCam.transform.position;
    }

    void Update()
    {
        _tutorialCamera.transform.position = _mainCam.transform.position;
    }

    void FixedUpdate()
    {

    }

    public override void StartTutorial()
    {
        gameObject.SetActive(true);

        // Players whose first level is not in the unlocked state go straight to the last phase
        // with the hand hidden.
        if (GlobalSettings.m_gameInfo.m_levelStates[0] != GameInfo.LevelState.unlocked)
        {
            // The first level is not unlocked so the player is not a new user.
            // Skip the tutorial completely.
            _animator.gameObject.SetActive(false);

            StartPhase(m_tutorialPhases.Length - 1);
        }
        else
        {
            Add(DoryController.Instance.firstTouchCompleteSignal.Connect(FirstTouchHandler, false).Once());

            _animator.transform.position = _tutorialPhaseBubbles[0][0].transform.position;
            _animator.Play("Tutorial_HoldTapDown");
            StartPhase(0);
        }
    }

    void StartPhase(int phaseIndex)
    {
        _currPhase = phaseIndex;

        for (int i = 0; i < m_tutorialPhases.Length; i++)
        {
            if (i != _currPhase)
            {
                m_tutorialPhases[i].SetActive(false);
            }
        }

        m_tutorialPhases[_currPhase].SetActive(true);

        Vector3 bubblePos = _tutorialPhaseBubbles[_currPhase][0].transform.position;

        // Loops forever (-1): glide the hand to the bubble in 0.44 s, then pause 1 s. StopAll
        // first ensures only the newest loop moves the hand.
        Repeat repeater = new Repeat(new Sequence(new IAction[] {
                                                              new MoveTo(_animator.transform, bubblePos.x, bubblePos.y, 0.44f),
                                                              new Delay(1f)}), -1);
        _tutorialScript.StopAll();
        _tutorialScript.Run(repeater);
    }

    public void BubbleCollected(GameObject bubble)
    {
        Debug.Log("Bubble collected!");

        // Bubbles are matched by GameObject; an unknown bubble removes nothing and the current
        // phase is simply restarted.
        List<Bubble> currentPhaseBubbles = _tutorialPhaseBubbles[_currPhase];
        for (int i = 0; i < currentPhaseBubbles.Count; i++)
        {
            if (currentPhaseBubbles[i].gameObject == bubble)
            {
                currentPhaseBubbles.RemoveAt(i);
                break;
            }
        }

        if (currentPhaseBubbles.Count == 0)
        {
            // Move on to the next phase
            _currPhase++;

            // Example with three phases: emptying phase 1 makes _currPhase 2, the last index, so
            // the camera resumes; emptying phase 2 makes it 3, which ends the tutorial.
            if (_currPhase >= m_tutorialPhases.Length)
            {
                OnLastTutorialPart();
            }
            else if (_currPhase >= m_tutorialPhases.Length - 1)
            {
                // Last phase, resume cam.
                ScrollingCameraManager.Instance.ResumeCamera(null);
                StartPhase(_currPhase);
            }
            else
            {
                StartPhase(_currPhase);
            }
        }
        else
        {
            StartPhase(_currPhase);
        }
    }

    void OnLastTutorialPart()
    {
        Debug.Log("OnSkipTutorial");

        _doingTutorial = false;

        _tutorialScript.StopAll();

        // _currPhase was already incremented past the end, so the phase just finished is one below
        // it.
        m_tutorialPhases[_currPhase - 1].SetActive(false);

        _animator.SetTrigger("TutorialComplete");

        Destroy(gameObject);
    }

    protected override void FirstTouchHandler()
    {
        ScrollingCameraManager.Instance.JumpToPosition(ScrollingCameraManager.Instance.m_currentlyPlayingPath, 0f);
        DoryCameraController.Instance.ResumePathFollowing();
    }
}
