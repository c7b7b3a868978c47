/*
 * Builds a pause menu on a level scene and checks pausing, resuming, focus loss, quitting and
 * replaying: the UI toggles, the audio pause state, the global pause flag, the hand-back of
 * selection, the menu's slide-in, analytics events and the scene that loads afterwards. Level
 * loads the level, creates the menu objects, wires the controller's handlers onto its buttons and
 * returns the controller. Each test then drives it with clicks and the Cancel button.
 */
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Disney.DMOAnalytics;
using Xunit;

public class PauseMenuTests : GameTest
{
    GameObject pauseBtn, menu, tint, play, replay, quit;
    EventSystem es;



    /// <summary>
    /// With animated set, the menu is expected to start at y 1130 and slide to 540; without it, it
    /// sits at 540 at once. pauseGlobalTime makes pausing set Time.timeScale to 0.
    /// </summary>
    PauseMenuController Level(bool animated, bool pauseGlobalTime)
    {
        SceneManager.LoadScene("Level3Scene");
        Host.Step();
        // Set after the scene load; the quit event's context is expected to read "3".
        GlobalSettings.level._ = 3;
        es = Make<EventSystem>("EventSystem");
        var canvas = Make<Canvas>("Canvas");
        pauseBtn = Ui("PauseButton", canvas.transform);
        menu = Ui("PauseMenu", canvas.transform, false);
        // The menu's resting position, which the slide-in must reach.
        menu.transform.position = new Vector3(960, 540, 0);
        play = Ui("PlayBtn", menu.transform);
        replay = Ui("ReplayBtn", menu.transform);
        quit = Ui("QuitBtn", menu.transform);
        tint = Ui("Tint", canvas.transform, false);
        var pm = Make<PauseMenuController>("PauseMenuController");
        pm.m_pauseButton = pauseBtn; pm.m_pauseMenu = menu; pm.m_tint = tint;
        pm.m_playButton = play.GetComponent<Button>(); pm.m_replayButton = replay.GetComponent<Button>(); pm.m_quitButton = quit.GetComponent<Button>();
        pm.m_animated = animated; pm.m_pauseGlobalTime = pauseGlobalTime;
        pauseBtn.GetComponent<Button>().onClick.AddListener(pm.PauseButtonClickedHandler);
        pm.m_playButton.onClick.AddListener(pm.PlayButtonClickedHandler);
        pm.m_replayButton.onClick.AddListener(pm.RePlayButtonClickedHandler);
        pm.m_quitButton.onClick.AddListener(pm.QuitButtonClickedHandler);
        Host.Step();
        return pm;
    }

    [Fact]
    public void PauseResumeFocusLossAndQuit()
    {
        Level(true, false);
        var levelBtn = Ui("LevelButton", null);
        // Selected before pausing, so the test can check that resuming hands selection back to
        // this button.
        es.SetSelectedGameObject(levelBtn);
        Assert.False(menu.activeSelf);
        Assert.False(tint.activeSelf);

        Click(pauseBtn);
        Assert.True(menu.activeSelf && tint.activeSelf && !pauseBtn.activeSelf);
        Assert.True(FabricManager.Instance.IsPaused);
        Assert.Contains("SFX/UI/PauseButton", EventManager.postedEvents);
        Assert.Same(play, es.currentSelectedGameObject);
        Assert.True(GlobalSettings.isPaused._);
        Assert.Contains(DMOAnalytics.SharedAnalytics.loggedEvents, e => e.Key == "page_view" && (string)e.Value["location"] == "pause_screen");
        // The menu reaches 540 within a second even at timeScale 0, so its slide cannot depend on
        // scaled time.
        Assert.Equal(1130f, menu.transform.position.y, 1);
        Time.timeScale = 0f;
        Host.RunFor(1f);
        Assert.Equal(540f, menu.transform.position.y, 1);
        Time.timeScale = 1f;

        // Cancel while paused resumes: the pause flags clear, the audio resumes, the previous
        // selection returns, and within a second the menu and tint hide and the pause button
        // shows.
        Input.PressButton("Cancel");
        Host.Step();
        Assert.False(GlobalSettings.isPaused._);
        Assert.False(FabricManager.Instance.IsPaused);
        Assert.Same(levelBtn, es.currentSelectedGameObject);
        Host.RunFor(1f);
        Assert.True(!menu.activeSelf && !tint.activeSelf && pauseBtn.activeSelf);

        // Losing application focus during play must pause and open the menu again.
        Host.SendToAll("OnApplicationFocus", false);
        Assert.True(GlobalSettings.isPaused._ && menu.activeSelf);

        Click(quit);
        Assert.Contains(DMOAnalytics.SharedAnalytics.loggedEvents, e => e.Key == "game_action" && (string)e.Value["action"] == "level_end_quit" && (string)e.Value["context"] == "3");
        Assert.False(GlobalSettings.isPaused._);
        Host.RunFor(1.2f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
        // The run must log no line starting with E.
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("E"));
    }

    [Fact]
    public void GlobalTimePauseAndReplayReloadsLevel()
    {
        var pm = Level(false, true);
        var scene = SceneManager.GetActiveScene();
        Input.PressButton("Cancel");
        Host.Step();
        // With pauseGlobalTime set, Cancel stops time and the static menu is already in place.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(540f, menu.transform.position.y, 1);

        Click(replay);
        // Replay restores timeScale 1 and clears the pause flag at once.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GlobalSettings.isPaused._);
        Host.RunFor(1.2f);
        Assert.Equal("Level3Scene", SceneManager.GetActiveScene().name);
        // A new instance of the same scene is expected, and the old controller must be destroyed
        // with it.
        Assert.NotEqual(scene, SceneManager.GetActiveScene());
        Assert.True(pm == null);
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("E"));
    }
}
