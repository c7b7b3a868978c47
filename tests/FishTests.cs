/*
 * Tests steering, hits, deaths, camera following and scrolling for the player fish in a level
 * built in code. Level() builds the fish, the camera rig and HUD, and a root manager for either a
 * scrolling level or a collection level, then plays through the intro. The scrolling level has two
 * camera paths, a checkpoint at x 40 and a path-switch trigger. Tests then feed pointer input with
 * Steer at 60 steps a second, send collision and trigger messages with Contact, and count posted
 * audio events with Posted. The fields are filled by Level, so each test calls it first.
 */
using Fabric;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J19-J22: steering the fish, hits and deaths, the camera, scrolling levels.
public class FishTests : GameTest
{
    DoryController dory;
    Rigidbody2D body;
    Animator anim;
    Camera cam;
    DoryCameraController rig;
    ScrollingCameraManager scroller;
    CameraPathAnimator path1, path2;
    Transform pathTarget;

    // A level scene as the game's level scenes hold it, played through its intro to the point where
    // the player gets control (the fish has swum in from the spawn point).
    void Level(bool scroll = true)
    {
        LevelManager level;
        // The "Player" tag is the one the checkpoint's valid tags accept.
        var fish = new GameObject("Dory") { tag = "Player" };
        var pivot = new GameObject("DoryYAxisPivot").transform;
        pivot.SetParent(fish.transform, false);
        // The animator's transform is the model the tilt and jump tests rotate.
        anim = Make<Animator>("DoryAnimator", pivot);
        var camTarget = new GameObject("DoryCameraTarget").transform;
        camTarget.SetParent(fish.transform, false);
        // The camera target sits 2 units above the fish; the zoom test expects the rig at (10,5)
        // when the fish is at (10,3).
        camTarget.localPosition = new Vector3(0, 2, 0);
        body = fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<CircleCollider2D>();
        dory = fish.AddComponent<DoryController>();
        dory.m_doryDiedFabricEvent = "SFX/Dory/Died";
        dory.m_bubblesLostParticles = Make<ParticleSystem>("BubblesLost", fish.transform);

        rig = MakeCameraRigAndHud();
        cam = Camera.main;

        var root = new GameObject("Root");
        // Root stays inactive while components are added and fields set, so their Awake and
        // OnEnable run at SetActive(true) with every field filled.
        root.SetActive(false);
        var game = root.AddComponent<GameManager>();
        game.m_applicableProps = new[] { PropManager.PropType.AirHorn, PropManager.PropType.Boot, PropManager.PropType.Cake };
        if (scroll)
        {
            pathTarget = new GameObject("PathCameraTarget").transform;
            var paths = new GameObject("CameraPaths").transform;
            // Path1 runs right along y 1 from x 2 to x 102, and path2 runs up from (60,1) to
            // (60,101); both move pathTarget.
            path1 = Path("Path1", paths, pathTarget, new Vector3(2, 1), new Vector3(102, 1));
            path2 = Path("Path2", paths, pathTarget, new Vector3(60, 1), new Vector3(60, 101));
            var checkpoint = new GameObject("Checkpoint") { tag = "Checkpoint" };
            // The checkpoint lies on path1 at (40-2)/(102-2) = 0.38 of its length, the percentage
            // the rewind test expects.
            checkpoint.transform.position = new Vector3(40, 1);
            checkpoint.AddComponent<BoxCollider2D>().isTrigger = true;
            checkpoint.AddComponent<OnCollisionEnter2DEmitSignal>().m_validTags = new[] { "Player" };
            level = root.AddComponent<LevelManager_Scroller>();
            scroller = root.GetComponent<ScrollingCameraManager>();
            scroller.m_initialCameraPath = path1;
            scroller.m_rewindCameraPrefab = new GameObject("RewindCamera");
            Make<Animator>("Rewind", scroller.m_rewindCameraPrefab.transform);
            var switcher = new GameObject("ToPath2");
            switcher.transform.SetParent(root.transform, false);
            switcher.AddComponent<BoxCollider2D>().isTrigger = true;
            switcher.AddComponent<ScrollingPathSwitcherTrigger>().m_destinationPath = path2;
        }
        else
        {
            // The collection level gets empty item and sprite arrays and a hidden HUD.
            var items = root.AddComponent<CollectionManager>();
            items.m_collectibleItems = new GameObject[0];
            items.m_collectionHUD = Make<CollectionHUD>("CollectionHUD");
            items.m_collectionHUD.m_collectedSprites = new GameObject[0];
            items.m_collectionHUD.gameObject.SetActive(false);
            level = root.AddComponent<LevelManager_Collection>();
        }
        root.AddComponent<ScoreManager>();
        level.m_idleVOEvent = new[] { "DX/General/Idle2" };
        // The spawn object sits at the origin, which is where an off-screen fall puts the fish
        // back.
        level.m_dorySpawnLocation = new GameObject("DorySpawnLocation");
        level.m_propOutroCutscene = new GameObject("PropOutro");
        root.SetActive(true);

        var cutscene = MakeIntroCutscene(game);
        level.m_introCutscene = cutscene.gameObject;

        // After the intro completes, the 2.2 s wait lets the fish swim in before the player gets
        // control.
        Host.Run(3);
        cutscene.IntroComplete();
        Host.RunFor(2.2f);
    }

    /// <summary>
    /// Builds a two-point camera path whose animator moves the given transform from "from" to "to".
    /// </summary>
    static CameraPathAnimator Path(string name, Transform parent, Transform moves, Vector3 from, Vector3 to)
    {
        var p = Make<CameraPathAnimator>(name, parent);
        p.animationObject = moves;
        p.GetComponent<CameraPath>().AddPoint(from);
        p.GetComponent<CameraPath>().AddPoint(to);
        return p;
    }

    // Holds the pointer down at an offset (in pixels) from the fish's place on screen, frame by frame;
    // with viewportX the fish is kept there on screen (it does not move by itself: no physics here).
    void Steer(float dx, float dy, float seconds, float viewportX = -1)
    {
        // Each pass is one 1/60 s step, so 3 seconds gives about 180 frames.
        for (float t = 0; t < seconds; t += 1f / 60)
        {
            if (viewportX >= 0) dory.transform.position = cam.ViewportToWorldPoint(new Vector3(viewportX, 0.5f, 10));
            // The button is held at a pixel offset from the fish's current screen position, so the
            // pull direction stays fixed as the fish moves.
            Input.SetMouse(cam.WorldToScreenPoint(dory.transform.position) + new Vector3(dx, dy), true);
            Host.Step();
        }
    }

    static int Posted(string name) => EventManager.postedEvents.FindAll(e => e == name).Count;

    void Contact(string message, GameObject other)
    {
        // Trigger messages take the other object's Collider2D; collision messages take a
        // Collision2D built from it.
        dory.SendMessage(message, message.StartsWith("OnTrigger") ? (object)other.GetComponent<Collider2D>() : new Collision2D(other));
    }

    static GameObject Thing(string name, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        // The collider lets Contact pass a Collider2D for trigger messages.
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    [Fact]
    public void PointerPullsFishTowardItWithSpeedCapAndFirstTouchSignalsOnce()
    {
        Level();
        int touches = 0;
        dory.firstTouchCompleteSignal.Connect(() => touches++);
        Assert.True(anim.GetBool("IsUserControlled"));

        // After 3 s pulling right at 400 px, velocity is capped at m_speed and the first-touch
        // signal has fired exactly once.
        Steer(400, 0, 3);
        Assert.Equal(1, touches);
        Assert.Equal(dory.m_speed, body.velocity.x, 2);
        Assert.True(anim.GetBool("IsMoving"));
        Assert.True(anim.GetBool("IsFacingRight"));

        // A finger on a touch screen steers as the mouse does.
        Input.SetMouse(Vector3.zero, false);
        for (int i = 0; i < 180; i++)
        {
            Input.SetTouches(new Touch(0, cam.WorldToScreenPoint(dory.transform.position) + new Vector3(-400, 0), TouchPhase.Moved));
            Host.Step();
        }
        Input.SetTouches();
        // The touch pulls left, so velocity is at -m_speed and the facing flips, but first touch
        // does not fire again.
        Assert.Equal(-dory.m_speed, body.velocity.x, 2);
        Assert.False(anim.GetBool("IsFacingRight"));
        Assert.Equal(1, touches);

        // The level's idle line waits while the player steers, and comes 15 s after input stops.
        Steer(-400, 0, 14);
        Assert.Equal(0, Posted("DX/General/Idle2"));
        Input.SetMouse(Vector3.zero, false);
        Host.RunFor(15.5f);
        Assert.Equal(1, Posted("DX/General/Idle2"));

        // Without control the pointer does nothing.
        dory.SetIsUserControlled(false);
        // Velocity is zeroed so any change could only come from the pointer.
        body.velocity = Vector2.zero;
        Steer(400, 0, 1);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void FishLevelsOutWhenItAlmostStops()
    {
        Level();
        // Steering up and right tilts the model, so its x angle is nonzero.
        Steer(400, 300, 2);
        var model = anim.transform;
        Assert.NotEqual(0f, model.localEulerAngles.x);
        Input.SetMouse(Vector3.zero, false);
        body.velocity = new Vector2(0.3f, 0.3f); // what the water's drag leaves of its speed
        // At this slow speed, one second clears IsMoving and brings the tilt back to 0.
        Host.RunFor(1);
        Assert.False(anim.GetBool("IsMoving"));
        Assert.Equal(0f, model.localEulerAngles.x, 1);
    }

    [Fact]
    public void WallBumpStunsAndBouncesAndFallingOffScreenRewindsAtACost()
    {
        Level();
        // A score of 25 makes the rewind cost visible below: 25 becomes 15.
        ScoreManager.Instance.IncrementScore(25);
        Steer(400, 0, 2);
        var rock = Thing("Rock", "Environment");
        // An "Environment" hit plays the impact sound, triggers GetHit and takes control away.
        Contact("OnCollisionEnter2D", rock);
        Assert.Equal(1, Posted("SFX/NPC/DoryImpact"));
        Assert.True(anim.GetBool("GetHit"));
        Assert.False(anim.GetBool("IsUserControlled"));
        // During the stun the pointer is ignored and velocity stays at m_speed; by 0.3 s control
        // is back and the left pull makes it negative.
        Steer(-400, 0, 0.2f);
        Assert.Equal(dory.m_speed, body.velocity.x, 2);
        Steer(-400, 0, 0.1f);
        Assert.True(anim.GetBool("IsUserControlled"));
        Assert.True(body.velocity.x < 0);
        Input.SetMouse(Vector3.zero, false);

        int fell = 0, boosts = 0;
        dory.doryFellOffScreenEdgeSignal.Connect(() => fell++);
        // Each boost start adds 1 and each end subtracts 10, so -9 means exactly one start and one
        // end.
        dory.speedBoostSignal.Connect(on => boosts += on ? 1 : -10);
        dory.transform.position = new Vector3(30, 5);
        // Leaving the bottom boundary signals a fall once, plays the death sound and puts the fish
        // at the spawn point (0,0).
        Contact("OnTriggerExit2D", Thing("Bottom", "ScreenBoundary"));
        Assert.Equal(1, fell);
        Assert.Equal(1, Posted("SFX/Dory/Died"));
        Assert.Equal(new Vector3(0, 0), dory.transform.position);
        // A hit right after the rewind plays no impact sound; after 1.1 s the score has dropped by
        // 10 and hits count again.
        Contact("OnCollisionEnter2D", rock);
        Assert.Equal(1, Posted("SFX/NPC/DoryImpact"));
        Host.RunFor(1.1f);
        Assert.Equal(15, ScoreManager.Instance.score);
        Assert.Equal("15", GameObject.Find("BubbleCounterPrefab").GetComponentInChildren<Text>().text);
        Contact("OnCollisionEnter2D", rock);
        Assert.Equal(2, Posted("SFX/NPC/DoryImpact"));
        Host.RunFor(0.3f);

        // Losing 3 bubbles takes the counter from 15 to 12, plays the lose sound and starts the
        // particles.
        dory.LoseBubbles(3);
        Host.RunFor(1.1f);
        Assert.Equal(1, Posted("SFX/Collectibles/LoseBubbles"));
        Assert.Equal("12", GameObject.Find("BubbleCounterPrefab").GetComponentInChildren<Text>().text);
        Assert.True(dory.m_bubblesLostParticles.isPlaying);

        // Entering a current with these arguments sets SpeedBoost and a currents index of 1;
        // leaving clears SpeedBoost.
        dory.OnCurrentEnterExit(true, false);
        Assert.True(anim.GetBool("SpeedBoost"));
        Assert.Equal(1, anim.GetInteger("CurrentsRandomIndex"));
        dory.OnCurrentEnterExit(false);
        Assert.False(anim.GetBool("SpeedBoost"));
        Assert.Equal(-9, boosts);
    }

    [Fact]
    public void DeathOutsideScrollLevelsFadesToTitleAndEarlyEdgeExitIsIgnored()
    {
        Level(scroll: false);
        int fell = 0;
        dory.doryFellOffScreenEdgeSignal.Connect(() => fell++);
        // In this collection level, leaving the left boundary right after the intro does not
        // signal a fall.
        Contact("OnTriggerExit2D", Thing("Left", "ScreenBoundary"));
        Assert.Equal(0, fell);
        // Death hides the fish, and within 1.6 s the TitleScene is loaded.
        dory.DoryDied();
        Assert.False(dory.gameObject.activeSelf);
        Host.RunFor(1.6f);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraFollowsItsTargetZoomsAndShakesBySeverity()
    {
        Level(scroll: false);
        // Unzoomed, the rig settles on the fish itself at (10,3) within 0.2 after 6 s.
        dory.transform.position = new Vector3(10, 3);
        Host.RunFor(6);
        Assert.True(Vector3.Distance(new Vector3(10, 3), rig.transform.position) < 0.2f);
        // Zoomed, the rig settles 2 units higher, on the camera target, and its move direction
        // points almost straight up.
        rig.Zoom(true);
        Assert.True(rig.GetComponent<Animator>().GetBool("ZoomIn"));
        Host.RunFor(6);
        Assert.True(Vector3.Distance(new Vector3(10, 5), rig.transform.position) < 0.2f);
        Assert.True(rig.m_moveDirection.y > 0.9f);

        // Shake moves the camera's local position, so offsets are measured from this home
        // position.
        var home = cam.transform.localPosition;
        float most = 0;
        rig.ShakeCamera(DoryCameraController.CameraShakeSeverity.Light);
        // A light shake moves at most 0.15 and is back home within 15 frames.
        for (int i = 0; i < 15; i++)
        {
            Host.Step();
            most = Mathf.Max(most, (cam.transform.localPosition - home).magnitude);
        }
        Assert.Equal(home, cam.transform.localPosition);
        Assert.True(most > 0 && most <= 0.15f);

        // A heavy shake lasts past 0.3 s but ends by 0.65 s.
        rig.ShakeCamera(DoryCameraController.CameraShakeSeverity.Heavy);
        Host.RunFor(0.3f);
        Assert.NotEqual(home, cam.transform.localPosition);
        Host.RunFor(0.35f);
        Assert.Equal(home, cam.transform.localPosition);
        // A shake started mid-shake also ends back home.
        rig.ShakeCamera(DoryCameraController.CameraShakeSeverity.Heavy);
        Host.RunFor(0.3f);
        // The light shake starts 0.3 s into the heavy one; 0.25 s later the camera is home again.
        rig.ShakeCamera(DoryCameraController.CameraShakeSeverity.Light);
        Host.RunFor(0.25f);
        Assert.Equal(home, cam.transform.localPosition);
    }

    [Fact]
    public void ScrollCameraFollowsFishRecordsCheckpointSwitchesPathAndRewinds()
    {
        Level();
        // The path target starts at path1's first point, and the path waits for the first input.
        Assert.Equal(new Vector3(2, 1), pathTarget.position);
        Assert.False(path1.isPlaying);
        Steer(400, 0, 1);
        Assert.True(path1.isPlaying);
        Assert.Same(pathTarget, rig.m_currentCameraTarget);
        // With the fish held at 80% across the view, path speed becomes 1.5 × m_speed.
        Steer(400, 0, 2, 0.8f);
        Assert.Equal(dory.m_speed * 1.5f, path1.pathSpeed, 2);
        // With the fish held at 10% across the view, path speed drops to the default speed times
        // the slow percentage.
        Steer(400, 0, 1, 0.1f);
        Assert.Equal(scroller.m_defaultCameraSpeed * scroller.m_slowCamSpeedPercent, path1.pathSpeed, 2);

        var checkpoint = GameObject.Find("Checkpoint");
        checkpoint.SendMessage("OnTriggerEnter2D", dory.GetComponent<Collider2D>());
        // Destroy completes at the end of the frame, so the step is needed before the check.
        Host.Step();
        Assert.True(checkpoint == null);

        var switcher = GameObject.Find("Root/ToPath2");
        // The switcher stops path1, starts path2 and deactivates itself.
        switcher.SendMessage("OnTriggerEnter2D", dory.GetComponent<Collider2D>());
        Assert.False(path1.isPlaying);
        Assert.True(path2.isPlaying);
        Assert.Same(path2, scroller.m_currentlyPlayingPath);
        Assert.False(switcher.activeSelf);
        Host.RunFor(1);

        int recovered = 0;
        scroller.checkpointRecoveryCompleteSignal.Connect(() => recovered++);
        Input.SetMouse(Vector3.zero, false);
        // Death rewinds to the recorded checkpoint: path1 at 0.38, with the target and the fish at
        // (40,1). It also re-arms the switcher and shows the rewind camera.
        dory.DoryDied();
        Host.Step();
        Assert.Same(path1, scroller.m_currentlyPlayingPath);
        Assert.Equal(0.38f, path1.percentage, 2);
        Assert.Equal(new Vector3(40, 1), pathTarget.position);
        Assert.Equal(new Vector3(40, 1), dory.transform.position);
        Assert.True(switcher.activeSelf);
        Assert.True(scroller.m_rewindCameraPrefab.activeSelf);
        // RewindComplete is set by 3.9 s, but the recovery signal comes only about 0.2 s later.
        // Only then do scrolling and control resume.
        Host.RunFor(3.9f);
        Assert.Equal(0, recovered);
        Assert.True(scroller.m_rewindCameraPrefab.GetComponentInChildren<Animator>().GetBool("RewindComplete"));
        Host.RunFor(0.2f);
        Assert.Equal(1, recovered);
        Assert.True(path1.isPlaying);
        Assert.True(anim.GetBool("IsUserControlled"));
    }

    [Fact]
    public void TankJumpCarriesFishAlongItsPathAndResumesTheScroll()
    {
        Level();
        Steer(400, 0, 1);
        var tank = new GameObject("Tank");
        // The tank stays inactive during setup so the jump component starts with its fields set;
        // the jump path carries the target from (0,0) to (20,10).
        tank.SetActive(false);
        var target = new GameObject("PathTarget").transform;
        target.SetParent(tank.transform, false);
        Path("JumpPath", tank.transform, target, new Vector3(0, 0), new Vector3(20, 10));
        var jump = tank.AddComponent<JumpMechanic>();
        jump.m_doryRotationTransform = anim.transform;
        jump.m_onCompleteCameraPath = path2;
        tank.SetActive(true);

        // Starting a jump plays its sound and stops the scroll path. It also sets Jumping, makes
        // the fish's collider a trigger and points the camera at the fish's target.
        jump.BeginJump();
        Assert.Equal(1, Posted("SFX/Tanks/DoryJumpsFromTank"));
        Assert.False(path1.isPlaying);
        Assert.True(anim.GetBool("Jumping"));
        Assert.True(dory.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("DoryCameraTarget", rig.m_currentCameraTarget.name);
        Host.RunFor(1.5f);
        Assert.False(anim.GetBool("IsUserControlled"));
        // By 3 s the fish is within 3 of the path end. Control returns, the completion path plays
        // and the camera follows pathTarget again.
        Host.RunFor(1.5f);
        Assert.True(Vector3.Distance(new Vector3(20, 10), dory.transform.position) < 3);
        Assert.True(anim.GetBool("IsUserControlled"));
        Assert.False(anim.GetBool("Jumping"));
        Assert.True(path2.isPlaying);
        Assert.Same(pathTarget, rig.m_currentCameraTarget);
        // The collider becomes solid only 0.3 s after the jump ends.
        Host.RunFor(0.3f);
        Assert.False(dory.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void HankKeepsHisPathSpeedWithinItsBounds()
    {
        Level();
        var hank = new GameObject("Hank");
        // The path from -200 to 200 moves Hank himself, and he has an orthographic camera of his
        // own.
        hank.SetActive(false);
        Make<Animator>("HankAnimator", hank.transform);
        var hankPath = Path("HankPath", null, hank.transform, new Vector3(-200, 0), new Vector3(200, 0));
        var controller = hank.AddComponent<HankLevel8Controller>();
        controller.m_cameraPath = hankPath;
        controller.m_camera = Make<Camera>("HankView");
        controller.m_camera.orthographic = true;
        hank.SetActive(true);

        // Hank's path waits for player input; 0.1 s of steering starts it and sets IsMoving.
        Host.Step();
        Assert.False(hankPath.isPlaying);
        Steer(400, 0, 0.1f);
        Assert.True(hankPath.isPlaying);
        Assert.True(hank.GetComponentInChildren<Animator>().GetBool("IsMoving"));
        // Speed rises from the minimum: 2 s in it is 4 to 4.5 above it, and 10 s later it is held
        // at the maximum.
        Host.RunFor(2);
        Assert.InRange(hankPath.pathSpeed, controller.m_minPathSpeed + 4, controller.m_minPathSpeed + 4.5f);
        Host.RunFor(10);
        Assert.Equal(controller.m_maxPathSpeed, hankPath.pathSpeed);
        // With his camera moved 100 units to Hank's left, the speed is back at the minimum within
        // 10 s.
        controller.m_camera.transform.position = hank.transform.position + new Vector3(-100, 0, -10);
        Host.RunFor(10);
        Assert.Equal(controller.m_minPathSpeed, hankPath.pathSpeed);
    }
}
