/*
 * These tests build a level scene in code and drive it frame by frame through Host. The scene
 * holds a fish, a camera and camera path, the intro cutscene, prop buttons, a tutorial, and a game
 * manager object that also carries the level-manager type under test. The tests then check what
 * the level manager, the intro and the tutorial do: posted and stopped audio event names from
 * EventManager, animator parameters and state names, PlayerPrefs and GlobalSettings. A test that
 * needs a second scene calls RestartGame before building again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelStartTests : GameTest
{
    /// <summary>
    /// The first four PropType values, taken by integer cast. Build makes and registers one prefab
    /// for each and gives all four to the game manager as its applicable props.
    /// </summary>
    static readonly PropManager.PropType[] Props = Enumerable.Range(0, 4).Cast<PropManager.PropType>().ToArray();

    /// <summary>
    /// Handles to the parts of one built scene that the tests drive or assert on.
    /// </summary>
    class Level
    {
        public GameObject fish, hud; public LevelManager lm; public IntroCutscene intro; public Animator introAnim, hand; public Button skip;
        /// <summary>
        /// bubbles holds the bubble objects of each tutorial phase. Build fills it only for
        /// Level1Tutorial: one bubble in phases 0 and 2, two in phase 1.
        /// </summary>
        public Button[] buttons = new Button[3]; public TutorialController tutorial; public Transform pathTarget; public GameObject[][] bubbles = new GameObject[3][];
    }

    /// <summary>
    /// Creates a named object under parent, or at the root when parent is null, keeping local
    /// transform values. It then adds each component type in the order given.
    /// </summary>
    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        foreach (var c in components) g.AddComponent(c);
        return g;
    }

    /// <summary>
    /// One-component shortcut over Go that returns the added component instead of the object.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component { return Go(name, parent, typeof(T)).GetComponent<T>(); }

    // A level's scene part, built under an inactive root that is then activated as a scene load does.
    static Level Build(Type levelManager, bool level1Tutorial = false)
    {
        var l = new Level();
        var r = new GameObject("Scene").transform;
        // Components added below would otherwise run their startup before their fields are
        // assigned.
        r.gameObject.SetActive(false);
        // Each prefab and its sprite are named after the prop value plus "PropPrefab" and
        // registered under "PropPrefabs/" plus that name. The intro test reads which props were
        // offered from those sprite names.
        foreach (var p in Props)
        {
            // Prefabs get a null parent, so they sit outside the inactive root and stay active.
            var prefab = Add<SpriteRenderer>(p + "PropPrefab", null);
            prefab.sprite = new Sprite { name = prefab.name };
            Host.RegisterResource("PropPrefabs/" + prefab.name, prefab.gameObject);
        }
        // Made at the root so EventSystem.current is set for Submit.
        new GameObject("EventSystem", typeof(EventSystem));
        var cam = Add<Camera>("Main Camera", r);
        // Tagged MainCamera so Camera.main finds it; placed 10 units back from the play plane.
        cam.orthographic = true; cam.tag = "MainCamera"; cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<DoryCameraController>();
        l.fish = Go("Dory", r, typeof(Rigidbody2D), typeof(CircleCollider2D));
        // The fish's Animator is two levels down; the tests reach it with GetComponentInChildren
        // for IsUserControlled and its state name.
        Go("DoryAnimator", Go("DoryYAxisPivot", l.fish.transform).transform, typeof(Animator));
        Go("DoryCameraTarget", l.fish.transform);
        l.fish.AddComponent<DoryController>(); l.fish.AddComponent<DoryLipSyncController>();
        Go("CameraContainerPrefab", r);
        var path = Add<CameraPathAnimator>("Path1", Go("CameraPaths", r).transform);
        // A two-point path from the origin to x 100. Its animator moves pathTarget, which the
        // tutorial test expects to become the camera target after a touch.
        path.GetComponent<CameraPath>().points.AddRange(new[] { Vector3.zero, new Vector3(100, 0, 0) });
        path.animationObject = l.pathTarget = Go("PathCameraTarget", r).transform;
        Go("ScoreManager", r, typeof(ScoreManager));
        // The HUD object whose active state the first test checks once the fish has arrived.
        l.hud = Go("BubbleCounterPrefab", r, typeof(Animator));
        Go("Score", l.hud.transform, typeof(Text));
        Go("AudioManager", r, typeof(AudioManager));

        var intro = l.intro = Go("IntroCutscene", r, typeof(Animator), typeof(IntroCutscene)).GetComponent<IntroCutscene>();
        l.introAnim = intro.GetComponent<Animator>();
        (intro.m_bubbles = Go("Bubbles", intro.transform)).SetActive(false);
        intro.m_btnSkipCutscene = l.skip = Add<Button>("Skip", intro.transform);
        intro.UIImages = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            // Each prop button has an Animator, which the tests read Show, Pop and Hide from, and
            // a SpriteRenderer child whose sprite names the offered prop.
            l.buttons[i] = Go("PropButton" + i, intro.transform, typeof(Button), typeof(Animator)).GetComponent<Button>();
            intro.UIImages[i] = Add<SpriteRenderer>("Image", l.buttons[i].transform);
        }
        // Voice-line names for each intro phase. The intro test expects them posted in the order
        // A, B, Pick1, C, Pick2, End.
        intro.m_VOBeforeProp1Selection = new[] { "DX/Intro/A", "DX/Intro/B" }; intro.m_VODuringProp1Selection = new[] { "DX/Intro/Pick1" };
        intro.m_VOBeforeProp2Selection = new[] { "DX/Intro/C" }; intro.m_VODuringProp2Selection = new[] { "DX/Intro/Pick2" };
        intro.m_VOAfterProp2Selection = new[] { "DX/Intro/End" };

        var tut = Go("Tutorial", r);
        l.hand = Add<Animator>("Hand", tut.transform);
        // The flag picks the tutorial type. Only Level1Tutorial also gets two hand animators, a
        // tutorial camera and three phase objects holding bubbles.
        l.tutorial = (TutorialController)tut.AddComponent(level1Tutorial ? typeof(Level1Tutorial) : typeof(TutorialController));
        if (l.tutorial is Level1Tutorial t1)
        {
            t1.m_iOSAndroidAnim = l.hand;
            t1.m_appleTVAnim = Add<Animator>("AppleTVHand", tut.transform);
            Go("TutorialCamera", tut.transform, typeof(Camera));
            t1.m_tutorialPhases = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                t1.m_tutorialPhases[i] = Go("Phase" + i, tut.transform);
                l.bubbles[i] = new GameObject[i == 1 ? 2 : 1];
                for (int j = 0; j < l.bubbles[i].Length; j++)
                {
                    // Each bubble's collision callback reports that bubble to the tutorial's
                    // BubbleCollected.
                    var b = l.bubbles[i][j] = Go("Bubble" + j, t1.m_tutorialPhases[i].transform, typeof(Animator), typeof(Bubble));
                    // x = 10i + 2j + 3 at y 2. Phase 0 is at (3,2), phase 1 at (13,2) and (15,2),
                    // phase 2 at (23,2); the tutorial test expects the hand to move to each in
                    // turn.
                    b.transform.position = new Vector3(10 * i + 2 * j + 3, 2, 0);
                    (b.AddComponent<OnCollisionEnter2DCallFunction>().m_targetFunctions = new UnityEngine.Events.UnityEvent()).AddListener(() => t1.BubbleCollected(b));
                }
            }
        }

        // The game manager and level manager share one object, so later GetComponent calls find
        // the level manager and, where the type has one, its ScrollingCameraManager.
        var gm = Go("GameManager", r, typeof(GameManager), levelManager);
        gm.GetComponent<GameManager>().m_applicableProps = Props.ToArray();
        var lm = l.lm = gm.GetComponent<LevelManager>();
        var scm = gm.GetComponent<ScrollingCameraManager>();
        // Scrolling levels get the camera path and a rewind camera. Other levels get a
        // CollectionManager with no items and an inactive HUD; the level 2 test expects that HUD
        // to be active once the game starts.
        if (scm != null) { scm.m_initialCameraPath = path; scm.m_rewindCameraPrefab = Go("RewindCamera", r); }
        else
        {
            var cm = gm.AddComponent<CollectionManager>();
            var hud = cm.m_collectionHUD = Add<CollectionHUD>("CollectionHUD", r);
            cm.m_collectibleItems = hud.m_disabledSprites = hud.m_collectedSprites = new GameObject[0];
            hud.gameObject.SetActive(false);
        }
        if (lm is LevelManager_9) gm.AddComponent<BaileyEcholocationController>();
        // A screen-edge follower on the main camera. Levels 3, 5 and 13 take it as their companion
        // field, together with a mid-game prop moment.
        var follower = Add<AttachToScreenEdge>("Follower", Go("FollowerParent", r).transform); follower.m_camera = cam;
        var moment = Go("PropMoment", r, typeof(PropMoment), typeof(OnCollisionEnter2DEmitSignal)).GetComponent<PropMoment>();
        switch (lm)
        {
            case LevelManager_3 l3: l3.m_mrRay = follower; l3.m_midGamePropMoment = moment; break;
            case LevelManager_5 l5: l5.m_squid = follower; l5.m_midGamePropMoment = moment; break;
            case LevelManager_13 l13: l13.m_bailey = follower; l13.m_midGamePropMoment = moment; break;
        }
        // The begin line is DX/Begin and the idle list is empty. The spawn point set next is
        // (5,1,0), where the fish waits and later arrives.
        lm.m_gameBeginFabricVO = "DX/Begin"; lm.m_idleVOEvent = new string[0];
        (lm.m_dorySpawnLocation = Go("DorySpawnLocation", r)).transform.position = new Vector3(5, 1, 0);
        lm.m_introCutscene = intro.gameObject; lm.m_propOutroCutscene = Go("PropOutro", r); lm.m_tutorial = l.tutorial;
        // Activation runs every component's startup with all the fields above already wired.
        r.gameObject.SetActive(true);
        return l;
    }

    /// <summary>
    /// Names posted to EventManager so far, in posting order.
    /// </summary>
    static List<string> Posted => EventManager.postedEvents;
    /// <summary>
    /// Reads an Animator bool parameter; used for the Show, Pop, Hide, PlayTutorial and
    /// TutorialComplete checks.
    /// </summary>
    static bool Trigger(Component c, string name) { return c.GetComponent<Animator>().GetBool(name); }
    /// <summary>
    /// Sends a submit event to the button through ExecuteEvents, without a pointer click.
    /// </summary>
    static void Submit(Button b) { ExecuteEvents.Execute(b.gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler); }
    /// <summary>
    /// Two frames for startup, then StartGame, then 2.1 s. The first test shows the fish reaches
    /// its spawn x of 5 within that time.
    /// </summary>
    static Level Begin(Level l) { Host.Run(2); l.lm.StartGame(); Host.RunFor(2.1f); return l; }
    /// <summary>
    /// Presses the mouse at screen point (1900,540), holds it for two frames, then releases.
    /// </summary>
    static void Touch() { Input.SetMouse(new Vector3(1900, 540, 0), true); Host.Run(2); Input.SetMouseButton(0, false); }

    [Fact]
    public void LevelStartPlaysIntroThenFishSwimsInAndVoiceLinesFollow()
    {
        // Level index 1. The analytics check below expects "1" as the level_start context.
        GlobalSettings.level._ = 1;
        var l = Build(typeof(LevelManager_2));
        Host.Run(2);
        // The analytics type is found by name via reflection. Its shared instance's loggedEvents
        // field is read dynamically, and the first entry must have action level_start and context
        // 1.
        var t = typeof(EventManager).Assembly.GetTypes().Single(x => x.Name == "DMOAnalytics");
        dynamic logged = t.GetField("loggedEvents").GetValue(t.GetProperty("SharedAnalytics").GetValue(null));
        Assert.Equal("level_start 1", logged[0].Value["action"] + " " + logged[0].Value["context"]);
        // Before StartGame, the fish is inactive at the spawn point and the intro is in
        // IntroStart.
        Assert.True(!l.fish.activeSelf && l.fish.transform.position == new Vector3(5, 1, 0));
        Assert.Equal("IntroStart", l.introAnim.GetCurrentStateName());

        l.lm.StartGame();
        Host.Step();
        // One frame after StartGame the fish is active and left of the origin. By 2.1 s it has
        // swum to x 5.
        Assert.True(l.fish.activeSelf && l.fish.transform.position.x < 0);
        Host.RunFor(2.1f);
        Assert.Equal(5f, l.fish.transform.position.x, 3);
        var anim = l.fish.GetComponentInChildren<Animator>();
        // On arrival the HUD shows, the fish becomes user-controlled with its collider on, the
        // tutorial hand plays, and the collection HUD is active.
        Assert.True(l.hud.activeSelf && anim.GetBool("IsUserControlled") && l.fish.GetComponent<Collider2D>().enabled);
        Assert.True(l.hand.GetBool("PlayTutorial") && CollectionManager.Instance.m_collectionHUD.gameObject.activeSelf);
        Assert.DoesNotContain("DX/Begin", Posted);

        // The begin line, lasting 2 s, is posted within the next second, not at arrival.
        EventManager.SetEventLength("DX/Begin", 2f);
        Host.RunFor(1f);
        Assert.Contains("DX/Begin", Posted);
        // The idle wait starts again once the game-begin line has ended (at 5 s).
        Host.RunFor(16.8f);
        // Counting from StartGame, no idle line is posted by 2.1 + 1 + 16.8 = 19.9 s, and exactly
        // one by 20.3 s. That is 14.9 to 15.3 s after the begin line ended.
        Assert.DoesNotContain(Posted, e => e.StartsWith("DX/General/Idle"));
        Host.RunFor(0.4f);
        Assert.Single(Posted, e => e.StartsWith("DX/General/Idle"));
        Assert.StartsWith("dx_dory_102-0", anim.GetCurrentStateName());
        Assert.False(l.hand.GetBool("TutorialComplete"));
        // A touch marks the tutorial complete on the hand's animator.
        Touch();
        Assert.True(l.hand.GetBool("TutorialComplete"));

        // The level music, unless another player plays; regaining focus stops or restarts it.
        const string music = "MX/Music_Level2";
        // An infinite length keeps the music active until something stops it.
        EventManager.SetEventLength(music, float.PositiveInfinity);
        GlobalSettings.iOSMusicPlayerPlaying = true;
        l.lm.PlayBGM();
        Host.SendToAll("OnApplicationFocus", true);
        GlobalSettings.iOSMusicPlayerPlaying = false;
        Host.SendToAll("OnApplicationFocus", false);
        // Neither a focus gain while the other player plays nor a focus loss posts the music.
        Assert.DoesNotContain(music, Posted);
        for (int i = 0; i < 2; i++) Host.SendToAll("OnApplicationFocus", true);
        // Two focus gains with no other player post the music once, not twice.
        Assert.Single(Posted, music);
        GlobalSettings.iOSMusicPlayerPlaying = true;
        Host.SendToAll("OnApplicationFocus", true);
        // A focus gain while the other player plays leaves the music inactive.
        Assert.False(EventManager.Instance.IsEventActive(music));
    }

    [Fact]
    public void EachLevelSetsItsMusicAndAmbienceAndHearsTheEndOfTheBeginLine()
    {
        // Expected ambience name suffix for each level; level n uses entry n - 1.
        var ambience = new[] { "ReefAmbiLoop", "ReefAmbiLoop", "ReefAmbiLoop", "ReefAmbiLoop_Low", "ReefAmbiLoop_Low", "KelpForest", "TankHallwaysTube",
            "ReefAmbiLoop", "PipeMaze", "Quarantine", "PipeMaze", "KelpForest", "KelpForest" };
        for (int n = 1; n <= 13; n++)
        {
            // Each level gets fresh global state before its scene is built.
            RestartGame();
            // The level-manager type is looked up by the name LevelManager_n.
            var l = Build(typeof(LevelManager).Assembly.GetType("LevelManager_" + n));
            Host.Run(2);
            l.lm.PlayBGM();
            l.lm.StartGame();
            // 19.5 s in steps of 0.05 s. Each level must post its own music, set its ambience name
            // and post exactly one idle line.
            Host.RunFor(19.5f, 0.05f);
            Assert.True(Posted.Contains("MX/Music_Level" + n) && l.lm.m_ambienceEventName == "SFX/Ambis/" + ambience[n - 1], "level " + n);
            Assert.True(Posted.Count(e => e.StartsWith("DX/General/Idle")) == 1, "idle, level " + n);
        }
    }

    [Fact]
    public void IntroOffersPropsTwiceThenStartsTheGameAndRemembersItWasSeen()
    {
        var l = Build(typeof(LevelManager_1));
        var chosen = GameManager.Instance.selectedProps;
        Host.Run(2);
        // The offered props are read from the three button images' sprite names; all three must
        // differ.
        var offered = l.intro.UIImages.Select(i => i.sprite.name).ToArray();
        Assert.Equal(3, offered.Distinct().Count());

        // The test calls the intro's animation-event handlers directly, in the order the intro's
        // animation would.
        l.intro.ActivateBubbles();
        l.intro.PlayIntroVO();
        // On a first viewing the skip button stays hidden.
        Assert.False(l.skip.gameObject.activeSelf);
        Host.RunFor(0.5f);
        Assert.True(l.introAnim.GetBool("IntroVOComplete"));

        l.intro.PlayVODuringProp1Selection();
        Host.RunFor(1f);
        // After the selection line, every button has Show set and the spawn sound is posted.
        Assert.All(l.buttons, b => Assert.True(Trigger(b, "Show")));
        Assert.Contains("SFX/UI/PropSelectSpawn", Posted);
        // Submitting button 1 makes offered[1] the first choice. That button pops while the other
        // two hide.
        Submit(l.buttons[1]);
        Host.RunFor(0.3f);
        Assert.Equal(offered[1], chosen[0].name);
        Assert.True(Trigger(l.buttons[1], "Pop") && !Trigger(l.buttons[1], "Hide") && Trigger(l.buttons[0], "Hide") && Trigger(l.buttons[2], "Hide"));
        Assert.True(l.introAnim.GetBool("ShowUI") && Posted.Contains("SFX/UI/PropSelectButton"));
        Submit(l.buttons[2]);
        // A second submit in the same round chooses nothing, so the second slot stays null.
        Assert.Null(chosen[1]);

        // The second round, as the intro's animation events run it.
        l.intro.PlayVOBeforeProp2Selection();
        // Refreshes the images for round two. The second choice is compared with button 2's image
        // as it stands after this refresh.
        l.intro.UpdateUIPropImages();
        l.intro.PlayVODuringProp2Selection();
        Host.RunFor(1f);
        Submit(l.buttons[2]);
        Assert.Equal(l.intro.UIImages[2].sprite.name, chosen[1].name);
        l.intro.PlayVOAfterProp2Selection();
        Host.RunFor(0.5f);
        // Substring(9) drops the nine characters of "DX/Intro/", leaving the line names in posting
        // order.
        Assert.Equal(new[] { "A", "B", "Pick1", "C", "Pick2", "End" }, Posted.Where(e => e.StartsWith("DX/Intro/")).Select(e => e.Substring(9)));

        l.intro.IntroComplete();
        Host.Step();
        // One frame after IntroComplete, the intro object is destroyed, the fish is active and the
        // playing-intro flag is cleared.
        Assert.True(l.intro == null && l.fish.activeSelf && !GlobalSettings.m_playingIntro);
        // PlayerPrefs "0-cutscene" is set to 1, which is what the second run below sees as a seen
        // intro.
        Assert.Equal(1, PlayerPrefs.GetInt("0-cutscene"));
        Assert.Contains("SFX/Ambis/ReefAmbiLoop", EventManager.stoppedEvents);
        // The reef ambience is stopped and then active again.
        Assert.True(EventManager.Instance.IsEventActive("SFX/Ambis/ReefAmbiLoop"));

        RestartGame();
        l = Build(typeof(LevelManager_1));
        Host.Run(2);
        l.intro.PlayIntroVO();
        // On a second viewing the skip button shows during the intro line.
        Assert.True(l.skip.gameObject.activeSelf);
        Click(l.skip.gameObject);
        // Skipping sets IntroVOComplete, hides the button and stops line A. Only A and Pick1 are
        // posted, and IntroVOCompleteHandler logs exactly once.
        Assert.True(l.introAnim.GetBool("IntroVOComplete") && !l.skip.gameObject.activeSelf);
        Assert.Contains("DX/Intro/A", EventManager.stoppedEvents);
        l.intro.PlayVODuringProp1Selection();
        Host.RunFor(0.5f);
        Assert.Equal(new[] { "A", "Pick1" }, Posted.Where(e => e.StartsWith("DX/Intro/")).Select(e => e.Substring(9)));
        Assert.Single(Debug.Logs, m => m.StartsWith("IntroCutscene::IntroVOCompleteHandler"));

        // A level with two props for the intro offers those two.
        l.intro.m_applicableProps = Props.Take(2).ToArray();
        l.intro.UpdateUIPropImages();
        Assert.Equal(Props.Take(2).Select(p => p + "PropPrefab"), l.intro.UIImages.Select(i => i.sprite.name).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void Level1TutorialGuidesFromBubbleToBubbleThroughItsPhases()
    {
        var l = Build(typeof(LevelManager_1), level1Tutorial: true);
        var tut = (Level1Tutorial)l.tutorial;
        // Active flag of each of the three phases, in order.
        Func<bool[]> shown = () => tut.m_tutorialPhases.Select(p => p.activeSelf).ToArray();
        // The tutorial stays inactive until the game begins.
        Assert.False(tut.gameObject.activeSelf);
        Begin(l);
        // The touch-device hand is used and the other hand stays hidden. The hand starts on the
        // first bubble at (3,2), with only phase 0 shown.
        Assert.True(tut.gameObject.activeSelf && !tut.m_appleTVAnim.gameObject.activeSelf);
        Assert.Equal("Tutorial_HoldTapDown", l.hand.GetCurrentStateName());
        Assert.Equal(l.bubbles[0][0].transform.position, l.hand.transform.position);
        Assert.Equal(new[] { true, false, false }, shown());

        Touch();
        // The first touch switches the camera to the path target, and the fish is at the origin.
        Assert.Equal(l.pathTarget, DoryCameraController.Instance.m_currentCameraTarget);
        Assert.Equal(Vector3.zero, l.fish.transform.position);

        // Sends OnTriggerEnter2D with the fish's collider, as a physics overlap would.
        Action<GameObject> collect = b => b.SendMessage("OnTriggerEnter2D", l.fish.GetComponent<Collider2D>());
        collect(l.bubbles[0][0]);
        // Collecting a phase's last bubble shows only the next phase. In phase 1 the hand moves to
        // each remaining bubble within 0.5 s.
        Assert.Equal(new[] { false, true, false }, shown());
        Host.RunFor(0.5f);
        Assert.Equal(l.bubbles[1][0].transform.position, l.hand.transform.position);
        collect(l.bubbles[1][0]);
        Host.RunFor(0.5f);
        Assert.Equal(l.bubbles[1][1].transform.position, l.hand.transform.position);
        collect(l.bubbles[1][1]);
        Assert.Equal(new[] { false, false, true }, shown());
        // The last bubble ends the tutorial, and its object is destroyed one frame later.
        collect(l.bubbles[2][0]);
        Host.Step();
        Assert.True(tut == null);

        // A returning player gets only the last phase.
        RestartGame();
        // Level 0 at star2 marks level 1 as already played.
        GlobalSettings.m_gameInfo.m_levelStates[0] = GameInfo.LevelState.star2;
        l = Begin(Build(typeof(LevelManager_1), level1Tutorial: true));
        // The hand is hidden and only phase 2 shows. The tutorial camera is at the main camera's
        // position, and a touch no longer puts the fish at the origin.
        Assert.False(l.hand.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true }, ((Level1Tutorial)l.tutorial).m_tutorialPhases.Select(p => p.activeSelf));
        Assert.Equal(Camera.main.transform.position, l.tutorial.GetComponentInChildren<Camera>().transform.position);
        Touch();
        Assert.NotEqual(Vector3.zero, l.fish.transform.position);
    }

    [Fact]
    public void TutorialHandRunsItsStepsInOrderOnItsTarget()
    {
        // Setup expects the canvas to become ScreenSpaceCamera on the main camera, as checked
        // after setup.
        var cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        var canvas = Make<Canvas>("Canvas");
        var go = new GameObject("TutorialHand");
        go.AddComponent<RectTransform>().SetParent(canvas.transform, false);
        var target = new GameObject("HandImage").AddComponent<RectTransform>();
        target.SetParent(go.transform, false);
        var group = go.AddComponent<CanvasGroup>();
        var hand = go.AddComponent<TutorialHand>();
        hand.m_target = target;
        Assert.True(canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == cam);
        Host.Step();
        // Cumulative timeline: 0.5 s delay, 0.5 s move, show, click, a 0.5 s swipe of 100, then a
        // 0.5 s rotation to 90 degrees.
        hand.AddDelay(0.5f).MoveTo(new Vector2(1060, 640), 0.5f).Show().Click().SwipeHorizontal(100, 0.5f).RotateTo(90, 0.5f).Run();
        Host.RunFor(0.45f);
        // At 0.45 s the hand is still in its delay: unmoved and invisible.
        Assert.True(target.localPosition == Vector3.zero && group.alpha == 0f);
        Host.RunFor(0.6f);
        // At 1.05 s the move has put screen point (1060,640) at local (100,100), and the fade-in
        // has just begun.
        Assert.True(target.localPosition == new Vector3(100, 100, 0) && group.alpha < 0.2f);
        Host.RunFor(1.05f);
        // At 2.1 s the hand is fully shown and the click has shrunk its scale below 0.9.
        Assert.True(group.alpha == 1f && target.localScale.x < 0.9f);
        Host.RunFor(1f);
        // At 3.1 s the swipe has moved only the image 100 to the right; the hand root stays put.
        Assert.True(target.localPosition == new Vector3(200, 100, 0) && go.transform.localPosition == Vector3.zero);
        Host.RunFor(0.5f);
        Assert.Equal(90f, target.localEulerAngles.z, 3);
        Host.Step();
        // One frame after the last step, the Bombe.Script driving the chain is removed.
        Assert.Null(go.GetComponent<Bombe.Script>());
    }
}
