/*
 * Builds a title scene with a stub audio hierarchy, mixer, play button and low-volume prompt, then
 * checks posted and stopped Fabric events, the mute state read from saved data, Android alerts,
 * analytics entries and scene changes. Two tests time the fade transition, including one started
 * while another is loading, and the last runs the intro cutscene through its voice lines to the
 * level select.
 */
using System.Linq;
using Disney.DMOAnalytics;
using Fabric;
using Prime31;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

// GameTest.RestartGame's TypeInitializer.Invoke only makes sure a static constructor has run once (.NET Core),
// so the game's statics carry over from test to test; this runs each one again.
public class TitleTests : GameTest
{

    /// <summary>
    /// The intro voice-over sits under Audio/Audio_Dialog_Hub, where the scene finds it; the quit
    /// test shows it paused although it is never handed to the title.
    /// </summary>
    static TitleScene MakeTitle(out AudioComponent introVO)
    {
        var audio = new GameObject("Audio");
        var hub = new GameObject("Audio_Dialog_Hub"); hub.transform.SetParent(audio.transform);
        introVO = Make<AudioComponent>("InitialGreeting-Long", hub.transform);
        var title = Make<TitleScene>("TitleScene");
        title.m_btnPlay = new GameObject("PlayButton");
        title.m_lowVolumePrompt = new GameObject("LowVolumePrompt");
        title.m_audioMixer = new AudioMixer();
        return title;
    }

    static int Count(string key) => DMOAnalytics.SharedAnalytics.loggedEvents.Count(e => e.Key == key);

    [Fact]
    public void TitleStartsMutesAsSavedAndPlayFadesToScene()
    {
        // The zero music volume is saved before RestartGame, so the fresh statics load it from
        // saved data.
        GlobalSettings.m_gameInfo.m_bgVolume = 0;
        GlobalSettings.m_gameInfo.SaveData();
        RestartGame();
        var title = MakeTitle(out _);
        Host.Step();

        Assert.Equal(new[] { "MX/Music_AppIntro", "SFX/Ambis/ReefAmbiLoop" }, EventManager.postedEvents);
        Assert.False(title.m_btnPlay.activeSelf);
        // Music is muted at -80, while SFXVolume is never written.
        Assert.True(title.m_audioMixer.GetFloat("MXVolume", out var mx) && mx == -80);
        Assert.False(title.m_audioMixer.GetFloat("SFXVolume", out _));
        // The info alert appears only when the intro has not been seen; the seen-intro test finds
        // no alert.
        Assert.Equal(new[] { "About This Game", TextLocalization.GetText("ad_msg_desc"), "OK" }, EtceteraAndroid.lastAlert);
        Assert.False(title.m_lowVolumePrompt.activeSelf);
        Assert.Equal("home_screen", DMOAnalytics.SharedAnalytics.loggedEvents[0].Value["location"]);

        title.PlayButtonClickedHandler("LevelSelectScene");
        Assert.Contains("MX/Music_AppIntro", EventManager.stoppedEvents);
        Assert.Equal("level_select_screen", DMOAnalytics.SharedAnalytics.loggedEvents.Last().Value["to_location"]);
        // 1.05 s covers the fade started by the play button.
        Host.RunFor(1.05f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SeenIntroShowsPlayAndCancelAsksBeforeQuitting()
    {
        GlobalSettings.m_gameInfo.m_seenTitleIntro = true;
        var title = MakeTitle(out var introVO);
        Host.Step();
        Assert.True(title.m_btnPlay.activeSelf);
        Assert.Null(EtceteraAndroid.lastAlert);

        Input.PressButton("Cancel");
        Host.Step();
        // While the quit alert is open, the intro voice-over is paused and time stops; answering
        // No undoes both.
        Assert.Equal(new[] { "Quit Game", "Are you sure you want to quit?", "No", "Yes" }, EtceteraAndroid.lastAlert);
        Assert.True(introVO.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        EtceteraAndroidManager.RaiseAlertButtonClicked("No");
        Assert.False(introVO.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Application.quitRequested);

        // Cancel asks again, each press; yes quits and logs the time on the title screen once.
        for (int i = 0; i < 2; i++) { Input.PressButton("Cancel"); Host.Step(); }
        // Three alerts in all: the first press and the two repeats.
        Assert.Equal(3, EtceteraAndroid.alerts.Count);
        EtceteraAndroidManager.RaiseAlertButtonClicked("Yes");
        Assert.True(Application.quitRequested);
        // Quitting logs the time spent on the title screen exactly once.
        Assert.Equal(1, Count("timing"));
    }

    [Fact]
    public void TransitionFadesOutLoadsAndFadesBack()
    {
        TransitionWithFade.transitionWithFade("ResultsScene", Color.clear, Color.black, 1f);
        Host.RunFor(0.5f);
        var fade = GameObject.Find("Fade").GetComponent<CameraFade>();
        Assert.True(TransitionWithFade.isLoading);
        // Halfway through the 1 s fade from clear to black, alpha is near 0.5.
        Assert.InRange(fade.currentScreenOverlayColor.a, 0.4f, 0.6f);
        Host.RunFor(0.52f);
        Assert.Equal("ResultsScene", SceneManager.GetActiveScene().name);
        // At about 1.02 s the scene has loaded under full black, and isLoading stays set while it
        // fades back.
        Assert.Equal(1f, fade.currentScreenOverlayColor.a);
        Assert.True(TransitionWithFade.isLoading);
        Host.RunFor(1.05f);
        Assert.Equal(0f, fade.currentScreenOverlayColor.a);
        Assert.False(TransitionWithFade.isLoading);
        // After the second second the overlay is clear and the Fade object is gone.
        Assert.Null(GameObject.Find("Fade"));
    }

    [Fact]
    public void TransitionStartedWhileLoadingEndsOnItsSceneAndClearsUp()
    {
        TransitionWithFade.transitionWithFade("ResultsScene", Color.clear, Color.black, 1f);
        Host.RunFor(0.5f);
        // A second transition started mid-fade still lands on its own scene and clears up like a
        // single one.
        TransitionWithFade.transitionWithFade("LevelSelectScene", Color.clear, Color.black, 1f);
        Host.RunFor(1.05f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
        Host.RunFor(1.05f);
        Assert.False(TransitionWithFade.isLoading);
        Assert.Null(GameObject.Find("Fade"));
    }

    [Fact]
    public void TitleIntroPlaysLinesThenSavesSeenAndGoesToLevelSelect()
    {
        Make<AudioManager>("AudioManager");
        var root = new GameObject("GameIntroCutscene");
        var animator = root.AddComponent<Animator>();
        // Cameras and the bubble transition start inactive; activating the bubbles and running
        // half their speed switches the cameras on.
        var cameras = new GameObject("Cameras"); cameras.transform.SetParent(root.transform); cameras.SetActive(false);
        var bubbleGo = new GameObject("BubbleTransition"); bubbleGo.transform.SetParent(root.transform); bubbleGo.SetActive(false);
        var bubbles = bubbleGo.AddComponent<BubbleTransition>();
        bubbles.rend = bubbleGo.AddComponent<MeshRenderer>();
        bubbles.introFade = bubbles.crossFade = new AnimationCurve();
        var intro = root.AddComponent<GameIntroCutscene>();
        intro.m_outroVO = new[] { "VO/Intro_1", "VO/Intro_2" };
        // Only Intro_1 gets a length of 1 s; Intro_2 keeps the default.
        EventManager.SetEventLength("VO/Intro_1", 1f);
        Host.Step();

        intro.Play();
        intro.AddVOToSequence(0);
        Assert.Contains("VO/Intro_1", EventManager.postedEvents);
        Host.RunFor(0.5f);
        Assert.False(animator.GetBool("VOComplete"));
        Host.RunFor(0.6f);
        // The trigger is not set after 0.5 s but is set after 1.1 s, once the 1 s line has ended.
        Assert.True(animator.GetBool("VOComplete"));
        // Resetting the trigger proves that the second line sets it again.
        animator.ResetTrigger("VOComplete");
        intro.AddVOToSequence(1);
        Host.Run(3);
        Assert.True(animator.GetBool("VOComplete"));

        bubbleGo.SetActive(true);
        Host.RunFor(bubbles.m_speed / 2 + 0.05f);
        Assert.True(cameras.activeSelf);
        // The bubble crossfade runs without logging errors or exceptions.
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("Error: ") || l.StartsWith("Exception: "));

        intro.CutsceneComplete();
        Assert.Contains("MX/Music_AppIntro", EventManager.stoppedEvents);
        Host.RunFor(2.05f);
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
        RestartGame();
        // RestartGame reloads the statics, so a true flag here shows it was saved, not just held
        // in memory.
        Assert.True(GlobalSettings.m_gameInfo.m_seenTitleIntro);
    }
}
