/*
 * Builds the level-select scene in code and checks how saved progress drives it. Save writes
 * per-level states under keys "0", "1", … and restarts the game so the saved states are read anew.
 * Build then sets the current level and the state before results, wires 13 buttons and the scene's
 * parts, and runs one frame. Tests read star sprites, colors, the camera follow target, posted and
 * stopped events, PlayerPrefs and the active scene.
 */
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
    /// <summary>
    /// Fresh sprites on each Build; assertions compare them by reference.
    /// </summary>
    Sprite Achieved, Gold;
    /// <summary>
    /// The tint the tests expect on a locked level's graphic.
    /// </summary>
    static readonly Color Locked = new Color(0.3f, 0.3f, 0.3f, 1f);

    LevelSelectScene scene;
    LevelSelectButton[] buttons;

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Part<T>(string name, Transform parent) where T : Component { return Child(name, parent).AddComponent<T>(); }

    // The level-select scene part: 13 level buttons along x, the parents button, the camera follow target,
    // the touch listener and the game-complete cutscene, then one frame for Start.
    void Build(int levelIndex, GameInfo.LevelState stateBeforeResults = GameInfo.LevelState.locked)
    {
        // Sets the level the scene opens on. Buttons sit 10 apart in x, so level index 3 puts the
        // camera target at x = 30.
        GlobalSettings.level._ = levelIndex;
        Achieved = new Sprite(); Gold = new Sprite();
        // The state before results; anything other than locked makes the scene play results for
        // the current level.
        GlobalSettings.m_currLevelState = stateBeforeResults;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var root = new GameObject("LevelButtons");
        // The button root stays inactive until every button's references are assigned.
        root.SetActive(false);
        buttons = new LevelSelectButton[13];
        for (int i = 0; i < 13; i++)
        {
            var t = Child("Level" + (i + 1), root.transform).transform;
            t.localPosition = new Vector3(i * 10, 0, 0);
            t.gameObject.AddComponent<Selectable>();
            // The last level's button has no bubble trail.
            if (i < 12)
            {
                var trail = Child("BubbleTrail", t).transform;
                Child("Bubble", trail);
                Child("Bubble", trail);
            }
            Part<Animator>("Background", t);
            Part<Image>("Graphic", t.Find("Background"));
            var b = t.gameObject.AddComponent<LevelSelectButton>();
            b.m_star0 = Part<Image>("Star0", t); b.m_star1 = Part<Image>("Star1", t); b.m_star2 = Part<Image>("Star2", t);
            foreach (var s in new[] { b.m_star0, b.m_star1, b.m_star2 }) { s.gameObject.AddComponent<Animator>(); Part<ParticleSystem>("Sparkle", s.transform); }
            b.m_dory = Part<Image>("Dory", t);
            b.m_levelUnlockedParticles = Part<ParticleSystem>("UnlockParticles", t);
            b.m_3StarUnlocks = new[] { Child("Friend", t) };
            b.m_3StarParticles = new[] { Part<ParticleSystem>("FriendParticles", t) };
            b.m_starAchieved = Achieved; b.m_goldStar = Gold; b.m_lockedColor = Locked;
            buttons[i] = b;
        }
        root.SetActive(true);
        var cut = Make<Animator>("GameCompleteCutscene").gameObject.AddComponent<GameCompleteCutscene>();
        Child("Dory@Idle_LevelSelect", cut.transform).SetActive(false);
        scene = Make<LevelSelectScene>("LevelSelectScene");
        scene.m_parentsBtn = Make<Selectable>("ParentsButton");
        scene.m_cameraFollowTarget = Make<FollowTarget>("CameraTarget");
        scene.m_touchListener = Make<TouchListener>("TouchListener");
        scene.m_gameCompleteCutscene = cut;
        Host.Step();
        // Fails the build if any logged line starting with "Exc" or "Err" appeared during that
        // first frame.
        Assert.Equal("", string.Join("\n", Debug.Logs.FindAll(l => l.StartsWith("Exc") || l.StartsWith("Err"))));
    }

    static void Save(params int[] states)
    {
        for (int i = 0; i < states.Length; i++) PlayerPrefs.SetInt(i.ToString(), states[i]);
        PlayerPrefs.Save();
        RestartGame();
    }

    static bool StarsShown(LevelSelectButton b) { return b.m_star0.enabled && b.m_star1.enabled && b.m_star2.enabled; }

    [Fact]
    public void LevelSelectDrawsSavedStatesAndPlaysAnUnlockedLevel()
    {
        // Levels 0 to 3 get states 4, 3, 2 and 1. The test expects three gold stars with the
        // friend unlock, then two stars, then one star, then empty stars. Level 4, with no saved
        // state, is locked.
        Save(4, 3, 2, 1);
        Build(3);
        Assert.Equal(new[] { Gold, Gold, Gold }, new[] { buttons[0].m_star0.sprite, buttons[0].m_star1.sprite, buttons[0].m_star2.sprite });
        Assert.True(buttons[0].m_3StarUnlocks[0].activeSelf);
        Assert.Equal(new[] { Achieved, Achieved, null }, new[] { buttons[1].m_star0.sprite, buttons[1].m_star1.sprite, buttons[1].m_star2.sprite });
        Assert.Equal(new[] { Achieved, null }, new[] { buttons[2].m_star0.sprite, buttons[2].m_star1.sprite });
        Assert.True(StarsShown(buttons[3]) && buttons[3].m_star0.sprite == null && !buttons[1].m_3StarUnlocks[0].activeSelf);
        var graphic = buttons[4].transform.Find("Background/Graphic").GetComponent<Image>();
        Assert.Equal(Locked, graphic.color);
        Assert.False(buttons[4].m_star0.enabled || buttons[4].m_star1.enabled || buttons[4].m_star2.enabled);
        Assert.Equal(Color.white, buttons[3].transform.Find("Background/Graphic").GetComponent<Image>().color);
        Assert.Equal(buttons[3].transform, scene.m_cameraFollowTarget.m_currentTarget);
        Assert.Equal(30f, scene.m_cameraFollowTarget.transform.position.x, 2);
        Assert.Contains("MX/Music_HomeLevelSelect", EventManager.postedEvents);

        EventSystem.current.SetSelectedGameObject(buttons[5].gameObject);
        Assert.Equal(buttons[5].transform, scene.m_cameraFollowTarget.m_currentTarget);

        var touch = scene.m_touchListener.gameObject;
        // A drag from x 800 to x 300 gives a positive path velocity, so the camera target moves
        // right on the next frame.
        ExecuteEvents.Execute(touch, new PointerEventData(EventSystem.current) { position = new Vector2(800, 500) }, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(touch, new PointerEventData(EventSystem.current) { position = new Vector2(300, 500) }, ExecuteEvents.pointerUpHandler);
        Assert.True(scene.m_pathVelocity > 0);
        Host.Step();
        Assert.True(scene.m_cameraFollowTarget.transform.position.x > 30.05f);

        // Submitting on locked level 6 plays nothing and leaves the level index at 3.
        ExecuteEvents.Execute(buttons[5].gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        Host.Step();
        Assert.DoesNotContain("SFX/UI/PlayButton", EventManager.postedEvents);
        Assert.Equal(3, GlobalSettings.level._);

        // Clicking the unlocked second level plays it. It saves "ll" = 1, stops the menu music and
        // ambience, and loads "Level2Scene" (index 1 plus one) after 0.6 seconds.
        Click(buttons[1].gameObject);
        Assert.Contains("SFX/UI/PlayButton", EventManager.postedEvents);
        Assert.Equal(1, PlayerPrefs.GetInt("ll"));
        Assert.Contains("MX/Music_HomeLevelSelect", EventManager.stoppedEvents);
        Assert.Contains("SFX/Ambis/ReefAmbiLoop", EventManager.stoppedEvents);
        Host.RunFor(0.6f);
        Assert.Equal("Level2Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CancelGoesToTitleAndParentsButtonToParentsScene()
    {
        Build(0);
        // The parents screen loads after about a second. Cancel on a rebuilt scene goes to the
        // title scene.
        scene.GotoParentsScreen();
        Host.RunFor(1.1f);
        Assert.Equal("ParentsScene", SceneManager.GetActiveScene().name);
        Host.RunFor(1.1f);
        Build(0);
        Input.PressButton("Cancel");
        Host.Step();
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReturnFromResultsAnimatesNewStarsAndUnlocksSavesAndSelectsNextLevel()
    {
        // Level 0 is saved with two stars, and the scene opens as if returning from its results.
        // Touch is disabled while the stars appear in order.
        Save(3);
        Build(0, GameInfo.LevelState.unlocked);
        Assert.False(scene.m_touchListener.gameObject.activeSelf);
        Assert.Null(buttons[0].m_star0.sprite);
        Host.RunFor(3f);
        Assert.Equal(new[] { Achieved, Achieved, null }, new[] { buttons[0].m_star0.sprite, buttons[0].m_star1.sprite, buttons[0].m_star2.sprite });
        Assert.True(buttons[0].m_star1.GetComponent<Animator>().GetBool("Unlocked"));
        var posted = EventManager.postedEvents;
        Assert.True(posted.IndexOf("SFX/UI/Star1Appears") < posted.IndexOf("SFX/UI/Star2Appears"));
        Assert.Contains("SFX/UI/LevelUnlocked", posted);
        Assert.All(buttons[0].transform.Find("BubbleTrail").GetComponentsInChildren<Transform>(), t => Assert.Equal(Vector2.one, (Vector2)t.localScale));
        // The next level is saved unlocked ("1" = 1), animated open, selected and followed by the
        // camera. The current state is expected to be star1 afterwards.
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
        Assert.True(buttons[1].transform.Find("Background").GetComponent<Animator>().GetBool("Unlocked"));
        Assert.Same(buttons[1].gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(buttons[1].transform, scene.m_cameraFollowTarget.m_currentTarget);
        Assert.True(scene.m_touchListener.gameObject.activeSelf);
        Assert.Equal(GameInfo.LevelState.star1, GlobalSettings.m_currLevelState);
        Assert.DoesNotContain("SFX/UI/Star3Appears", posted);
    }

    [Fact]
    public void LastLevelPlaysGameCompleteOnceAndHasNoNextLevel()
    {
        // All 13 levels have three stars, and the scene opens on the last one.
        Save(4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4);
        Build(12, GameInfo.LevelState.star1);
        var cut = scene.m_gameCompleteCutscene;
        Host.RunFor(2f);
        Assert.Contains("SFX/UI/Star3Appears", EventManager.postedEvents);
        Assert.Contains("SFX/UI/CharacterUnlock", EventManager.postedEvents);
        Assert.True(buttons[12].m_3StarUnlocks[0].activeSelf);
        // The last level has no next level, so nothing is unlocked and no exception is logged.
        Assert.DoesNotContain("SFX/UI/LevelUnlocked", EventManager.postedEvents);
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("Exception"));
        Assert.Equal("GameCompleteCutscene", cut.GetComponent<Animator>().GetCurrentStateName());
        // The cutscene plays once and saves "seenGameComplete". Touch stays off until
        // CutsceneComplete.
        Assert.Equal(1, PlayerPrefs.GetInt("seenGameComplete"));
        Assert.False(scene.m_touchListener.gameObject.activeSelf);
        cut.CutsceneComplete();
        Assert.True(scene.m_touchListener.gameObject.activeSelf);

        SceneManager.LoadScene("LevelSelectScene");
        Host.Step();
        // On a second visit, the cutscene's animator is disabled with no state, and the idle Dory
        // is shown instead.
        Build(12, GameInfo.LevelState.star1);
        Host.RunFor(2f);
        cut = scene.m_gameCompleteCutscene;
        Assert.Null(cut.GetComponent<Animator>().GetCurrentStateName());
        Assert.False(cut.GetComponent<Animator>().enabled);
        Assert.True(cut.transform.Find("Dory@Idle_LevelSelect").gameObject.activeSelf);
        Assert.True(scene.m_touchListener.gameObject.activeSelf);
    }
}
