/*
 * A singleton that caps the frame rate at 60. One frame after starting, it initializes PropManager
 * and has the LevelManager on the same object apply debug options. GameComplete works out the
 * stars earned and fades to ResultsScene.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;


public class GameManager : Singleton<GameManager>
{
    public enum GameType { Collect, Scroller, Test };
    [HideInInspector]
    public GameType m_currentGameType;

    [HideInInspector]
    public LevelManager m_levelManager;

    public PropManager.PropType[] m_applicableProps;

    public GameObject[] selectedProps = new GameObject[2];

    void Awake()
    {
        Application.targetFrameRate = 60;

    }

    IEnumerator Start()
    {
        // Resuming a frame later lets other objects finish their Start calls first.
        yield return null;

        PropManager.Initialize();

        m_levelManager = GetComponent<LevelManager>();
        m_levelManager.HandleDebugOptions();
    }

    public void GameComplete()
    {
        Singleton<ScoreManager>.Instance.DetermineNumStarsEarned();
        TransitionWithFade.transitionWithFade("ResultsScene", Color.clear, Color.black, 1.5f);
    }
}
