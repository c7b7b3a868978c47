/*
 * Runs the results screen after a level. Start logs analytics and saves the level's new star state
 * to GlobalSettings.m_gameInfo. It sets the header, description and animator values from
 * numStarsEarned. After a 1.5 s delay it tweens the progress meter and the score from zero over 4
 * s. The meter callback activates a star award as each threshold is crossed and plays a chime
 * every m_percentDeltaSFXTrigger of progress. Home and replay log navigation and fade to another
 * scene.
 */
using UnityEngine;
using Fabric;
using UnityEngine.UI;

public class ResultsScene : MonoBehaviour
{
    public GameObject[] m_starAwards;
    public float m_minProgressMeterSize = 87.0f;
    public float m_maxProgressMeterSize = 1166.0f;
    public float m_percentDeltaSFXTrigger = 0.05f;
    public Animator m_animator;

    public Text m_bubbleScore;
    public GameObject m_progressMeter;
    public GameObject m_meterParticles;

    public Text m_txtLevelHeader;
    public Text m_txtLevelDesc;

    public Animator m_doryAnimator;

    private float _lastProgressSFXTriggerPercent = 0.0f;
    private int _currentStarIndex = 0;

    /// <summary>
    /// Bubble fraction needed for each star, indexed in step with m_starAwards and _starAwardedSFX.
    /// </summary>
    private float[] _bubblePercentNeededPerStar = new float[] { 0.25f, 0.51f, 0.76f };
    private string[] _starAwardedSFX = new string[] { "SFX/UI/Star1Appears", "SFX/UI/Star2Appears", "SFX/UI/Star3Appears" };

    void Start()
    {
        Application.targetFrameRate = 60;

        DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.RESULTS_SCREEN);
        DMOAnalyticsWrapper.StartTiming();
        DMOAnalyticsWrapper.LogGameAction(DMOAnalyticsWrapper.LEVEL_END_BUBBLES, DMOAnalyticsWrapper.LEVEL_END_BUBBLES, GlobalSettings.finalLevelScore + "", GlobalSettings.level._);
        DMOAnalyticsWrapper.LogGameAction(DMOAnalyticsWrapper.LEVEL_END_STARS, DMOAnalyticsWrapper.LEVEL_END_STARS, GlobalSettings.numStarsEarned + "", GlobalSettings.level._);

        m_animator.SetInteger("NumStars", GlobalSettings.numStarsEarned);

        // The stored enum names count from zero: one star is saved as star0, two as star1 and
        // three as star2.
        GameInfo.LevelState currState = GlobalSettings.m_gameInfo.m_levelStates[GlobalSettings.level._];
        GlobalSettings.m_currLevelState = currState;

        // update the latest star state if it's better than the previously saved star state
        if (GlobalSettings.numStarsEarned == 1)
        {
            // we don't want to overwrite 2-star or higher star state results
            if (currState != GameInfo.LevelState.star1 && currState != GameInfo.LevelState.star2)
                GlobalSettings.m_gameInfo.m_levelStates[GlobalSettings.level._] = GameInfo.LevelState.star0;

            m_txtLevelHeader.text = TextLocalization.GetText("results_1star_header");
            m_txtLevelDesc.text = TextLocalization.GetText("results_1star_desc");
        }
        else if (GlobalSettings.numStarsEarned == 2)
        {
            // we don't want to overwrite 3-star results
            if (currState != GameInfo.LevelState.star2)
                GlobalSettings.m_gameInfo.m_levelStates[GlobalSettings.level._] = GameInfo.LevelState.star1;
            
            m_txtLevelHeader.text = TextLocalization.GetText("results_2star_header");
            m_txtLevelDesc.text = TextLocalization.GetText("results_2star_desc");
        }
        else
        {
            // Any count other than 1 or 2, including 0, reaches this branch and stores star2.
            GlobalSettings.m_gameInfo.m_levelStates[GlobalSettings.level._] = GameInfo.LevelState.star2;

            m_txtLevelHeader.text = TextLocalization.GetText("results_3star_header");
            m_txtLevelDesc.text = TextLocalization.GetText("results_3star_desc");
        }

        m_doryAnimator.SetInteger("StarObtained", GlobalSettings.numStarsEarned);

        // save state information to player prefs
        GlobalSettings.m_gameInfo.SaveData();

        // start bubble meter tween
        m_progressMeter.transform.SetLocalScaleX(0);
        // Must run before the tweens, which read finalBubblePercent as their end value.
        AdjustBubblePercentage();

        // The tweened fraction is written directly as the meter's X scale, so 1.0 is a full bar.
        LeanTween.value(gameObject, TweenProgressMeterUpdateHandler, 0, GlobalSettings.finalBubblePercent, 4.0f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);
        LeanTween.value(gameObject, TweenScoreUpdateHandler, 0, GlobalSettings.finalLevelScore, 4.0f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);

        m_meterParticles.SetActive(true);

        Fabric.EventManager.Instance.PostEvent("MX/Music_ResultsScreen");
        Fabric.EventManager.Instance.PostEvent("SFX/Ambis/ReefAmbiLoop");
    }   

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            HomeButtonClickedHandler();
        }
    }

    void AdjustBubblePercentage()
    {
        // make the percentage a little more than what was actually in the level
        GlobalSettings.finalBubblePercent += 0.25f;

        // Thresholds are scanned from highest down, and the first one the value is near decides
        // the nudge. Above or at it, the value moves up 0.02; within 0.02 below it, the value
        // moves down 0.02, keeping the bar clear of the line. E.g. raw 0.30 becomes 0.55, clears
        // 0.51, ends at 0.57; raw 0.50 becomes 0.75, 0.01 short of 0.76, ends at 0.73.
        for (int i = _bubblePercentNeededPerStar.Length - 1; i >= 0; i--)
        {
            float diff = GlobalSettings.finalBubblePercent - _bubblePercentNeededPerStar[i];
            if (diff >= 0)
            {
                GlobalSettings.finalBubblePercent += 0.02f;
                break;
            }
            else if (diff > -0.02f)
            {
                GlobalSettings.finalBubblePercent -= 0.02f;
                break;
            }
        }

        // Keeps the meter scale within 0 to 1, e.g. raw 0.9 becomes 1.15, then 1.17, then 1.0.
        GlobalSettings.finalBubblePercent = Mathf.Clamp(GlobalSettings.finalBubblePercent, 0.0f, 1.0f);
    }

    private void OnDestroy()
    {
        // Closes the timing started by StartTiming in Start.
        DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.RESULTS_SCREEN);
    }

    public void HomeButtonClickedHandler()
    {
        DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.RESULTS_SCREEN, DMOAnalyticsWrapper.LEVEL_SELECT_SCREEN, "Level Select Button");
        TransitionWithFade.transitionWithFade("LevelSelectScene", Color.clear, Color.black, 1.5f);
    }

    public void ReplayButtonClickedHandler()
    {
        DMOAnalyticsWrapper.LogNavigation(DMOAnalyticsWrapper.RESULTS_SCREEN, GlobalSettings.level._ + "", "Replay Level Button");
        TransitionWithFade.transitionWithFade(GlobalSettings.mostRecentLevelName , Color.clear, Color.black, 1.5f);
    }

    void TweenProgressMeterUpdateHandler(float value)
    {
        // At most one star is awarded per callback, in threshold order. If a frame jumps from 0.2
        // to 0.6, star 0 appears now and star 1 on the next call.
        if (_currentStarIndex < m_starAwards.Length && value >= _bubblePercentNeededPerStar[_currentStarIndex])
        {
            if (!m_starAwards[_currentStarIndex].activeSelf)
            {
                m_starAwards[_currentStarIndex].SetActive(true);
                Fabric.EventManager.Instance.PostEvent(_starAwardedSFX[_currentStarIndex]);
                ++_currentStarIndex;
            }
        }

        m_progressMeter.transform.SetLocalScaleX(value);

        // A chime plays once the value has grown by the delta since the last one, e.g. after 0.10
        // the next plays at the first value of 0.15 or more.
        if ((value - _lastProgressSFXTriggerPercent) >= m_percentDeltaSFXTrigger)
            PlayProgressSFXChime(value);
    }

    void TweenScoreUpdateHandler(float value)
    {
        // The cast truncates, e.g. 123.9 shows as "123".
        m_bubbleScore.text = ((int)value).ToString();
    }

    void PlayProgressSFXChime(float currentPercent)
    {
        _lastProgressSFXTriggerPercent = currentPercent;
        Fabric.EventManager.Instance.SetParameter("SFX/UI/BubbleCounter", "PercentFilled", currentPercent, Fabric.EventManager.Instance.gameObject);
        Fabric.EventManager.Instance.PostEvent("SFX/UI/BubbleCounter");
    }
}
