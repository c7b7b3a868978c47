/*
 * Checks the results screen from its saved progress to its exit buttons. Build writes the last run
 * into the shared static GlobalSettings (saved state, stars, score, bubble percent) and wires a
 * ResultsScene to freshly made star, animator, text and meter objects. It then steps one frame so
 * Start reads those settings. Each test then advances host time and reads back PlayerPrefs, texts,
 * animator parameters, meter scale and posted Fabric events. Each Build overwrites the same static
 * settings, so a later call replaces what an earlier one set.
 */
using Fabric;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultsTests : GameTest
{
    // The results scene part for the last played level, then one frame for Start.
    static ResultsScene Build(int level, GameInfo.LevelState saved, int stars, int score = 40, float percent = 0.3f)
    {
        // The saved state and run results are written before the scene exists, because the single
        // frame stepped below is when Start reads them.
        GlobalSettings.m_gameInfo.m_levelStates[level] = saved;
        GlobalSettings.level._ = level;
        GlobalSettings.numStarsEarned = stars;
        GlobalSettings.finalLevelScore = score;
        GlobalSettings.finalBubblePercent = percent;
        var r = Make<ResultsScene>("ResultsScene");
        r.m_starAwards = new GameObject[3];
        // Stars start inactive so the test can tell which ones the scene switches on during the
        // count-up.
        for (int i = 0; i < 3; i++) { r.m_starAwards[i] = new GameObject("Star" + i); r.m_starAwards[i].SetActive(false); }
        r.m_animator = Make<Animator>("Stars");
        r.m_doryAnimator = Make<Animator>("Dory");
        r.m_bubbleScore = Make<Text>("Score");
        r.m_txtLevelHeader = Make<Text>("Header");
        r.m_txtLevelDesc = Make<Text>("Desc");
        r.m_progressMeter = new GameObject("Meter");
        r.m_meterParticles = new GameObject("MeterParticles");
        r.m_meterParticles.SetActive(false);
        // Only one frame passes here, so no counting time has elapsed when Build returns.
        Host.Step();
        return r;
    }

    [Fact]
    public void ResultsSaveEarnedStarsAndCountUpMeterAndScore()
    {
        // Level 2 with a saved star0 state and 2 stars earned; score and percent take the defaults
        // 40 and 0.3.
        var r = Build(2, GameInfo.LevelState.star0, 2);
        // The saved key for level 2 is expected to move to star1, while m_currLevelState keeps the
        // earlier star0.
        Assert.Equal((int)GameInfo.LevelState.star1, PlayerPrefs.GetInt("2"));
        Assert.Equal(GameInfo.LevelState.star0, GlobalSettings.m_currLevelState);
        Assert.Equal("Great Job!", r.m_txtLevelHeader.text);
        Assert.Equal("You earned 2 stars. Can you collect enough bubbles for all 3?", r.m_txtLevelDesc.text);
        Assert.Equal(2, r.m_animator.GetInteger("NumStars"));
        Assert.Equal(2, r.m_doryAnimator.GetInteger("StarObtained"));
        Assert.Contains("MX/Music_ResultsScreen", EventManager.postedEvents);
        // The meter is still at zero scale right after Start, so filling happens over time rather
        // than at once.
        Assert.Equal(0f, r.m_progressMeter.transform.localScale.x);
        // At 3.5 s the first star is shown and the score lies strictly between 1 and 39, so the
        // number counts up gradually toward 40.
        Host.RunFor(3.5f);
        Assert.True(r.m_starAwards[0].activeSelf);
        Assert.InRange(int.Parse(r.m_bubbleScore.text), 1, 39);
        Host.RunFor(2.5f);
        Assert.Equal("40", r.m_bubbleScore.text);
        // After 6 s in total, the meter settles at x scale 0.57 for this run, and the counter
        // sound's PercentFilled parameter ends close to that value.
        Assert.Equal(0.57f, r.m_progressMeter.transform.localScale.x, 3);
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(r.m_starAwards, s => s.activeSelf));
        Assert.Contains("SFX/UI/Star1Appears", EventManager.postedEvents);
        Assert.Contains("SFX/UI/Star2Appears", EventManager.postedEvents);
        Assert.DoesNotContain("SFX/UI/Star3Appears", EventManager.postedEvents);
        Assert.Contains("SFX/UI/BubbleCounter", EventManager.postedEvents);
        Assert.InRange(EventManager.GetParameter("SFX/UI/BubbleCounter", "PercentFilled"), 0.52f, 0.57f);

        // Home loads LevelSelectScene within 1.6 s, which allows for a fade before the load.
        r.HomeButtonClickedHandler();
        Host.RunFor(1.6f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LowerResultNeverLowersSavedStateAndReplayReloadsLastLevel()
    {
        // A saved star2 with only 1 star earned leaves the stored key at star2, and the header
        // drops to "Good Try!".
        var r = Build(4, GameInfo.LevelState.star2, 1);
        Assert.Equal((int)GameInfo.LevelState.star2, PlayerPrefs.GetInt("4"));
        Assert.Equal("Good Try!", r.m_txtLevelHeader.text);
        // A second Build with 2 stars also leaves star2; its returned scene is not used, and the
        // replay below goes through the first one.
        Build(4, GameInfo.LevelState.star2, 2);
        Assert.Equal((int)GameInfo.LevelState.star2, PlayerPrefs.GetInt("4"));

        // Replay loads whatever name mostRecentLevelName holds, not a name derived from the level
        // index.
        GlobalSettings.mostRecentLevelName = "Level5Scene";
        r.ReplayButtonClickedHandler();
        Host.RunFor(1.6f);
        Assert.Equal("Level5Scene", SceneManager.GetActiveScene().name);
    }
}
