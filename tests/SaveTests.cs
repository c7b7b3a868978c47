/*
 * Checks that GameInfo progress goes into PlayerPrefs and comes back after a restart. The first
 * test edits the shared GlobalSettings.m_gameInfo and sets the current level, which this test
 * treats as the point where data is saved. It then restarts and reads every field back. The second
 * test starts from empty prefs, checks the defaults, and shows that a locked level leaves no keys
 * behind.
 */
using UnityEngine;
using Xunit;
using State = GameInfo.LevelState;

public class SaveTests : GameTest
{

    [Fact]
    public void ProgressSavedBySettingLevelIsReadBackAfterRestart()
    {
        var info = GlobalSettings.m_gameInfo;
        info.m_levelStates[0] = State.star2;
        info.m_levelStates[1] = State.star0;
        info.m_seenLevelCutscene[1] = true;
        info.m_volume = 0;
        info.m_seenTitleIntro = true;
        info.m_seenGameCompleteCutscene = true;
        // No SaveData call is made in this test, so the restored values depend on this level write
        // persisting the data.
        GlobalSettings.level._ = 1;
        RestartGame();

        // The instance is read again after the restart rather than reusing the old reference.
        info = GlobalSettings.m_gameInfo;
        // Level 2 was never touched, so it stays locked. m_bgVolume was never set, so it comes
        // back at its default of 1.
        Assert.Equal(new[] { State.star2, State.star0, State.locked }, info.m_levelStates[..3]);
        Assert.Equal(new[] { false, true, false }, info.m_seenLevelCutscene[..3]);
        Assert.Equal(0f, info.m_volume);
        Assert.Equal(1f, info.m_bgVolume);
        Assert.True(info.m_seenTitleIntro && info.m_seenGameCompleteCutscene);
        Assert.Equal(1, info.m_lastPlayedLevel);
        Assert.Equal(1, GlobalSettings.level._);

        // The timeScale setting is passed straight through to Time.timeScale, checked at 0 and
        // then back at 1.
        GlobalSettings.timeScale._ = 0f;
        Assert.Equal(0f, Time.timeScale);
        GlobalSettings.timeScale._ = 1f;
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MissingKeysTakeDefaultsAndLockedLevelsAreNotSaved()
    {
        var info = GlobalSettings.m_gameInfo;
        // With fresh prefs, only level 0 is unlocked, there are 13 cutscene flags, both volumes
        // are 1 and the current level is 0.
        Assert.Equal(State.unlocked, info.m_levelStates[0]);
        Assert.All(info.m_levelStates[1..], s => Assert.Equal(State.locked, s));
        Assert.Equal(13, info.m_seenLevelCutscene.Length);
        Assert.True(info.m_volume == 1f && info.m_bgVolume == 1f);
        Assert.False(info.m_seenTitleIntro || info.m_seenGameCompleteCutscene);
        Assert.Equal(0, GlobalSettings.level._);

        // Level 2 is still locked, so SaveData writes neither its "2" state key nor its
        // "2-cutscene" key, and the flag is gone after the restart.
        info.m_seenLevelCutscene[2] = true;
        info.SaveData();
        Assert.False(PlayerPrefs.HasKey("2") || PlayerPrefs.HasKey("2-cutscene"));
        RestartGame();
        Assert.False(GlobalSettings.m_gameInfo.m_seenLevelCutscene[2]);
        Assert.Equal(State.unlocked, GlobalSettings.m_gameInfo.m_levelStates[0]);
    }
}
