/*
 * Plays prop moments and the level end in a small scroller level and checks their results:
 * animator states, camera path speed and zoom, posted audio events in order, prop spawning and
 * physics, the return of control, cutscene sequencing and the final results scene. Level builds
 * the player fish, the camera rig, a camera path and the inactive GameManager root, lets a test
 * add objects through its callback before activation, then runs the intro and picks Cake and Tuba.
 * Moment and Cutscene build the objects those components expect and set audio event lengths;
 * Touch, Second and Arm fire triggers and activate objects between frames. Each Level call sets
 * the shared fields anew.
 */
using System.Collections.Generic;
using Fabric;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using P = PropManager.PropType;

// J28 prop moments and J29 the level end.
public class PropMomentTests : GameTest
{
    GameManager game;
    LevelManager level;
    DoryController dory;
    Animator doryAnim;
    ScrollingCameraManager scroller;
    DoryCameraController rig;

    /// <summary>
    /// The parent is set without keeping world position, then the active state, so an inactive
    /// child can be made under an active parent.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    // A scroller level played through its intro (Cake, then Tuba chosen) to where the player has control.
    void Level(System.Action<GameObject> scene = null)
    {
        var fish = Go("Dory");
        fish.tag = "Player";
        // The animator sits under a pivot child; the tests read its current state and its
        // IsUserControlled flag.
        doryAnim = Make<Animator>("DoryAnimator", Go("DoryYAxisPivot", fish.transform).transform);
        Go("DoryCameraTarget", fish.transform);
        fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<CircleCollider2D>();
        dory = fish.AddComponent<DoryController>();
        rig = Make<DoryCameraController>("CameraRig", Go("CameraContainerPrefab").transform);
        rig.gameObject.AddComponent<Animator>();
        var cam = Make<Camera>("Main Camera", rig.transform);
        cam.orthographic = true;
        cam.tag = "MainCamera";
        Make<Text>("BubbleCounterPrefab").gameObject.AddComponent<Animator>();
        Make<AudioManager>("AudioManager");
        // A straight path 200 long along x, the level's initial camera path.
        var path = Path("Path1", Go("CameraPaths").transform, 200);
        path.animationObject = Go("PathCameraTarget").transform;

        // The root stays inactive so every manager component can be added and configured before
        // any of their startup code runs.
        var root = Go("GameManager", null, false);
        game = root.AddComponent<GameManager>();
        game.m_applicableProps = new[] { P.Cake, P.Kitten, P.Tuba };
        level = root.AddComponent<LevelManager_Scroller>();
        scroller = root.GetComponent<ScrollingCameraManager>();
        scroller.m_initialCameraPath = path;
        scroller.m_rewindCameraPrefab = Go("Rewind");
        root.AddComponent<ScoreManager>();
        level.m_dorySpawnLocation = Go("DorySpawnLocation");
        level.m_propOutroCutscene = Go("PropOutro");
        // The callback runs before activation, so a test's cutscenes are already assigned when the
        // level starts.
        scene?.Invoke(root);
        root.SetActive(true);

        var cut = MakeIntroCutscene(game);
        level.m_introCutscene = cut.gameObject;
        // Three frames, then the intro picks, then 2.2 seconds after IntroComplete; every test
        // starts from that point.
        Host.Run(3);
        // The tests expect Prop (selectedProps[0]) to be the cake, and the outros to place a tuba
        // clone.
        cut.PropSelected(P.Cake);
        cut.PropSelected(P.Tuba);
        cut.IntroComplete();
        Host.RunFor(2.2f);
    }

    static CameraPathAnimator Path(string name, Transform parent, float length)
    {
        var p = Make<CameraPathAnimator>(name, parent);
        // Two points make a straight path from the origin along x with the given length.
        p.GetComponent<CameraPath>().AddPoint(Vector3.zero);
        p.GetComponent<CameraPath>().AddPoint(new Vector3(length, 0));
        return p;
    }

    // The moment's object as a level holds it: its trigger, a "SecondTrigger" child, its containers
    // (the main one under "PropVisualSetup"). Activate it once its fields are set.
    static T Moment<T>(string[] vo, int secondaries = 1) where T : PropMoment
    {
        var go = Go(typeof(T).Name, null, false);
        // The moment and its SecondTrigger child each get a trigger collider that only signals for
        // Player-tagged objects.
        foreach (var t in new[] { go, Go("SecondTrigger", go.transform) })
        {
            t.AddComponent<BoxCollider2D>().isTrigger = true;
            t.AddComponent<OnCollisionEnter2DEmitSignal>().m_validTags = new[] { "Player" };
        }
        var m = go.AddComponent<T>();
        m.m_triggerVO = vo;
        // The main container starts inactive under PropVisualSetup; the tests expect the moment to
        // activate it and parent the prop under it.
        m.m_propContainer = Go("PropContainer", Go("PropVisualSetup", go.transform).transform, false);
        m.m_secondaryPropContainers = new GameObject[secondaries];
        for (int i = 0; i < secondaries; i++)
        {
            // Each secondary container sits under its own Mine parent, whose Animator the bounce
            // test reads.
            var c = m.m_secondaryPropContainers[i] = Go("Container" + i, Go("Mine" + i, go.transform).transform);
            c.AddComponent<Rigidbody2D>();
            c.AddComponent<BoxCollider2D>();
        }
        // Each trigger line lasts half a second, so the moment's waits end within the short run
        // times the tests use.
        foreach (var v in vo) EventManager.SetEventLength(v, 0.5f);
        return m;
    }

    // A cutscene object as a level holds it: animator, "Cameras" child, an inactive bubble transition.
    static T Cutscene<T>(string name, Transform parent, params string[] vo) where T : MonoBehaviour
    {
        var go = Go(name, parent);
        go.AddComponent<Animator>();
        Go("Cameras", go.transform);
        var bubbles = Go("BubbleTransition", go.transform, false).AddComponent<BubbleTransition>();
        // The bubble transition gets a renderer and curves to run with when a test activates it.
        bubbles.rend = bubbles.gameObject.AddComponent<MeshRenderer>();
        bubbles.introFade = bubbles.crossFade = new AnimationCurve();
        var c = go.AddComponent<T>();
        // Set by reflection because T is bound only to MonoBehaviour; each cutscene type used here
        // must have a public m_outroVO field that accepts a string array.
        typeof(T).GetField("m_outroVO").SetValue(c, vo);
        foreach (var v in vo) EventManager.SetEventLength(v, 1f);
        return c;
    }

    /// <summary>
    /// Sends the trigger message directly with the player's collider, so no physics step is needed.
    /// </summary>
    void Touch(Component trigger) => trigger.SendMessage("OnTriggerEnter2D", dory.GetComponent<Collider2D>());
    void Second(Component m) => Touch(m.transform.Find("SecondTrigger"));
    /// <summary>
    /// Keeps only the given names, in posting order, so one assertion checks both presence and
    /// order.
    /// </summary>
    static List<string> Posted(params string[] names) => EventManager.postedEvents.FindAll(e => System.Array.IndexOf(names, e) >= 0);
    /// <summary>
    /// Activates and then steps one frame, so the component's startup runs before it is triggered.
    /// </summary>
    static T Arm<T>(T m) where T : Component { m.gameObject.SetActive(true); Host.Step(); return m; }
    GameObject Prop => game.selectedProps[0];
    bool Control => doryAnim.GetBool("IsUserControlled");
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    [Fact]
    public void MomentSpawnsChosenPropWithItsLinesAndHandsBackControl()
    {
        Level();
        var m = Moment<PropMoment_1_1>(new[] { "DX/01/Look", "DX/01/Nice" });
        // The visual setup is the main container's parent; its Animator takes the SpawnProp flag.
        var setup = (m.m_propVisualSetup = m.m_propContainer.transform.parent).gameObject.AddComponent<Animator>();
        m.gameObject.SetActive(true);
        EventManager.SetEventLength("DX/Props/Cake", 0.5f);
        int started = 0, ended = 0;
        m.m_momentStarted.Connect(() => started++);
        m.m_momentEnded.Connect(() => ended++);
        Host.Step();
        // With the fish at x 10, the setup is expected to move to x 14 when the prop spawns.
        dory.transform.position = new Vector3(10, 0, 0);
        Touch(m);
        // A second touch must not restart the moment: started stays at 1.
        Touch(m);
        Assert.True(!level.checkIdle && started == 1);
        Host.RunFor(0.7f);
        Assert.True(m.m_propContainer.activeSelf && Prop.transform.parent == m.m_propContainer.transform);
        // A cake clone also appears under the first secondary container.
        Assert.Equal("CakePropPrefab(Clone)", m.m_secondaryPropContainers[0].transform.GetChild(0).name);
        Assert.Equal("PropMoment1-1", doryAnim.GetCurrentStateName());
        Assert.True(setup.GetBool("SpawnProp") && setup.transform.position.x == 14);
        // The second trigger finishes the moment: within 1.2 seconds the lines are posted in
        // order, idle checks are back on, one end signal fires and the PropMoment component is
        // removed.
        Second(m);
        Host.RunFor(1.2f);
        var lines = new[] { "DX/01/Look", "SFX/Props/Prop1_1Appears", "DX/Props/Cake", "DX/01/Nice" };
        Assert.Equal(lines, Posted(lines));
        Assert.True(level.checkIdle && ended == 1);
        Assert.Null(m.GetComponent<PropMoment>());
    }

    [Fact]
    public void DanceMomentStopsTheCameraUntilDanceAndLinesAreDone()
    {
        Level();
        var m3 = Moment<PropMoment_3_1>(new[] { "DX/03/A", "DX/03/B" });
        // The last line lasts 4 seconds, so control is still off at 3.5 seconds and back by 5.5.
        EventManager.SetEventLength("DX/03/B", 4f);
        Touch(Arm(m3));
        Second(m3);
        Assert.Equal("PropMoment3-1", doryAnim.GetCurrentStateName());
        // During the dance the path speed is 0 and the rig zooms in; afterwards the zoom is off,
        // the prop's collider is disabled and the path is moving again.
        Assert.True(scroller.currentPathSpeed == 0 && rig.GetComponent<Animator>().GetBool("ZoomIn"));
        Host.RunFor(3.5f);
        Assert.False(Control);
        Host.RunFor(2f);
        Assert.True(Control && !rig.GetComponent<Animator>().GetBool("ZoomIn"));
        Assert.False(Prop.GetComponent<Collider2D>().enabled);
        Assert.True(scroller.m_currentlyPlayingPath.isPlaying && scroller.currentPathSpeed > 0);
        Assert.Null(m3.GetComponent<PropMoment>());
    }

    [Fact]
    public void BounceMinesBounceOnlyOffASecondaryMineAlongItsCameraPath()
    {
        Level();
        var m = Moment<PropMoment_6_1>(new[] { "DX/06/A", "DX/06/B" }, 2);
        // Three bounce paths of length 1; touching the mine in secondary container 1 is expected
        // to play path 2.
        m.m_cameraPaths = new[] { Path("Bounce0", null, 1), Path("Bounce1", null, 1), Path("Bounce2", null, 1) };
        m.m_onCompleteCameraPath = Path("After", null, 50);
        m.m_pathTarget = Go("BounceTarget").transform;
        // Target at y 20; one frame after the bounce the fish is between y 0.1 and 19, on its way
        // but not yet there.
        m.m_pathTarget.position = new Vector3(0, 20, 0);
        m.m_doryRotationTransform = doryAnim.transform.parent;
        foreach (var c in m.m_secondaryPropContainers) c.transform.parent.gameObject.AddComponent<Animator>();
        var main = m.m_propContainer.transform.parent.gameObject.AddComponent<Animator>();
        m.m_propContainer.SetActive(true);
        Touch(Arm(m));
        // A prop inside the main container only sets that setup's Collision flag and leaves
        // control on; the bounce comes from a secondary mine.
        Touch(m.m_propContainer.transform.GetChild(1));
        Assert.True(main.GetBool("Collision") && Control);
        var mine = m.m_secondaryPropContainers[1].transform.GetChild(0);
        Touch(mine);
        Assert.True(mine.parent.parent.GetComponent<Animator>().GetBool("Collision"));
        Assert.True(!Control && scroller.currentPathSpeed == 0 && m.m_cameraPaths[2].isPlaying);
        Host.Step();
        Assert.InRange(dory.transform.position.y, 0.1f, 19f);
        // Within 0.2 more seconds the bounce is over: control is back and the completion path
        // plays.
        Host.RunFor(0.2f);
        Assert.True(Control && m.m_onCompleteCameraPath.isPlaying);
        Assert.Null(m.GetComponent<PropMoment>());
    }

    [Fact]
    public void LaunchMomentsFlingThePropAway()
    {
        Level();
        var m2 = Moment<PropMoment_2_1>(new[] { "DX/02/A" });
        // Kinematic until collected; ObjectWasCollectedHandler must make it dynamic and apply the
        // launch force and torque, giving positive x and angular velocity.
        var body = m2.m_propContainer.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        m2.m_launchForce = new Vector3(100, 50);
        m2.m_launchTorque = 30;
        // The BoneFollower is expected to be removed one frame after the launch.
        Make<BoneFollower>("Bone", m2.transform);
        Touch(Arm(m2));
        Second(m2);
        Host.RunFor(1f);
        Assert.Equal(new[] { "DX/02/A", "DX/Props/Cake" }, Posted("DX/02/A", "DX/Props/Cake"));
        m2.ObjectWasCollectedHandler();
        Assert.True(!body.isKinematic && body.velocity.x > 0 && body.angularVelocity > 0);
        Host.Step();
        Assert.Null(m2.GetComponentInChildren<BoneFollower>());

        var m11 = Moment<PropMoment_11_1>(new[] { "DX/11/A", "DX/11/B" }, 2);
        // Equal min and max make the explosion force fixed at (200, 100).
        m11.m_minExplosionForce = m11.m_maxExplosionForce = new Vector2(200, 100);
        Touch(Arm(m11));
        var c = m11.m_secondaryPropContainers[1];
        Touch(c.transform.GetChild(0));
        // Hitting a secondary mine plays BumpIntoObstacle and throws its container; the moment is
        // removed by 9.8 seconds and the container between 9.8 and 10.1.
        Assert.Equal("BumpIntoObstacle", doryAnim.GetCurrentStateName());
        Assert.NotEqual(0f, c.GetComponent<Rigidbody2D>().velocity.y);
        Host.RunFor(9.8f);
        Assert.True(c != null && m11.GetComponent<PropMoment>() == null);
        Host.RunFor(0.3f);
        Assert.True(c == null);
    }

    [Fact]
    public void RainMomentDropsCratesOfThePropThatHitTheFishThenSlows()
    {
        Level();
        var m = Moment<PropMoment_9_1>(new[] { "DX/09/A", "DX/09/B" }, 0);
        m.m_minPropForce = 100;
        EventManager.SetEventLength("DX/09/B", 2f);
        var crate = Make<Rigidbody2D>("Crate").gameObject;
        // Registered so that resource loads by the name Crate return this object.
        Host.RegisterResource("Crate", crate);
        var rain = new[] { Make<SpawnPrefabWithinCube>("Rain0", m.transform), Make<SpawnPrefabWithinCube>("Rain1", m.transform) };
        // Both spawners drop the crate; each spawned crate is expected to carry a cake clone on
        // the IgnoreWalls layer and to start moving upward.
        foreach (var r in rain) r.m_prefabToSpawn = crate;
        Touch(Arm(m));
        Host.RunFor(0.3f);
        var drop = GameObject.Find("Crate(Clone)");
        Assert.True(drop.GetComponent<Rigidbody2D>().velocity.y > 0);
        drop = drop.transform.GetChild(0).gameObject;
        Assert.True(drop.name == "CakePropPrefab(Clone)" && drop.layer == LayerMask.NameToLayer("IgnoreWalls"));
        // A crate's prop hitting the fish plays HitOnHeadByProp.
        drop.SendMessage("OnCollisionEnter2D", new Collision2D(dory.gameObject));
        Assert.Equal("HitOnHeadByProp", doryAnim.GetCurrentStateName());
        Host.RunFor(1.5f);
        Assert.True(rain[1].m_rateOfSpawn >= m.m_slowSpawnRate);
        Host.RunFor(1f);
        Assert.True(m.GetComponent<PropMoment>() == null && level.checkIdle);
    }

    [Fact]
    public void BurialMomentKeepsPropAheadThenBuriesItAtTheSecondTrigger()
    {
        Level();
        var m = Moment<PropMoment_12_1>(new[] { "DX/12/A", "DX/12/B" }, 0);
        var setup = (m.m_propVisualSetup = m.m_propContainer.transform.parent).gameObject.AddComponent<Animator>();
        m.m_propObjToFollow = Go("PropTarget").transform;
        m.m_propRaiseParticles = Go("RaiseParticles", m.transform, false);
        var sparks = Make<ParticleSystem>("Sparks", m.m_propRaiseParticles.transform);
        var lerp = Make<LerpTowardsTransform>("Follow", m.transform);
        lerp.m_objectToFollow = m.m_propObjToFollow;
        // Starts disabled; PropEntryComplete must enable it and stop the spark emission.
        lerp.enabled = false;
        m.gameObject.SetActive(true);
        Host.Step();
        // Fish at x 30: after entry the target is expected at x 34, and one frame after the second
        // trigger at 34.8.
        dory.transform.position = new Vector3(30, 0, 0);
        Touch(m);
        Host.RunFor(0.6f);
        Assert.True(m.m_propContainer.activeSelf && m.m_propRaiseParticles.activeSelf && setup.GetBool("SpawnProp"));
        // The prop raised here has no collider.
        Assert.Null(Prop.GetComponent<Collider2D>());
        Assert.Equal("PropMoment12-1a", doryAnim.GetCurrentStateName());
        m.PropEntryComplete();
        Assert.True(lerp.enabled && !sparks.enableEmission);
        Host.Step();
        Assert.Equal(34f, m.m_propObjToFollow.position.x);
        Second(m);
        Host.Step();
        Assert.Equal(34.8f, m.m_propObjToFollow.position.x, 3);
        Assert.True(setup.GetBool("BuryProp") && !Control && scroller.currentPathSpeed == 0);
        Assert.Equal("PropMoment12-1b", doryAnim.GetCurrentStateName());
        // Control returns and the moment is removed within 3.1 seconds of the second trigger.
        Host.RunFor(3.1f);
        Assert.True(Control && m.GetComponent<PropMoment>() == null);
        var lines = new[] { "DX/12/A", "SFX/Props/Prop8_1Implosion", "DX/Props/Cake", "SFX/Props/Prop12_1Bury", "DX/12/B" };
        Assert.Equal(lines, Posted(lines));
    }

    [Fact]
    public void PropSpawnDropsPropAndEndTriggerSwimsFishOffBeforeOutroWithoutLevelOutro()
    {
        PropOutroCutscene_6 po = null;
        var trash = Make<Rigidbody2D>("Trash");
        Level(root =>
        {
            // Built inside the callback so it is the level's prop outro from the start; this level
            // gets no level outro.
            level.m_propOutroCutscene = (po = Cutscene<PropOutroCutscene_6>("PropOutro", root.transform)).gameObject;
            po.m_propContainer = po.transform;
            po.m_trashGameObject = new[] { trash.gameObject };
            po.m_minExplosionForce = po.m_maxExplosionForce = new Vector2(50, 50);
        });
        var drop = Make<BoxCollider2D>("PropSpawn").gameObject.AddComponent<PropSpawn>();
        // Index 1 is the second chosen prop; the spawn places it at its own position with a
        // rigidbody and is itself gone by the next frame.
        drop.propIndex = 1;
        drop.transform.position = new Vector3(7, 3, 0);
        Touch(drop);
        Host.Step();
        Assert.Equal(new Vector3(7, 3, 0), game.selectedProps[1].transform.position);
        Assert.True(game.selectedProps[1].GetComponent<Rigidbody2D>() != null && drop == null);

        var end = Make<BoxCollider2D>("PropEndLevel").gameObject.AddComponent<PropEndLevel>();
        end.m_swimDoryOffscreenOutro = true;
        // A collider that is not the player must not end the level: idle checks stay on.
        end.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Rock"));
        Host.Step();
        Assert.True(level.checkIdle);
        Touch(end);
        // At the end the fish loses control and boosts, the rig drops its target, and the
        // Celebrate line is posted.
        Assert.True(!Control && doryAnim.GetBool("SpeedBoost") && rig.m_currentCameraTarget == null);
        Assert.Contains("DX/Gameplay/Celebrate", EventManager.postedEvents);
        Host.RunFor(0.4f);
        // After 0.4 seconds the fish swims right and the outro is not yet running; 0.2 seconds
        // later the outro's child at index 2 is a tuba clone.
        Assert.True(dory.GetComponent<Rigidbody2D>().velocity.x > 0 && !po.isActiveAndEnabled);
        Host.RunFor(0.2f);
        Assert.Equal("TubaPropPrefab(Clone)", po.transform.GetChild(2).name);
        po.transform.Find("BubbleTransition").gameObject.SetActive(true);
        // Two seconds after the bubble transition is activated, the fish is hidden and the current
        // ambience loop is posted.
        Host.RunFor(2f);
        Assert.False(dory.gameObject.activeSelf);
        Assert.Contains("SFX/3DEmitters/CurrentAmbiLoop", EventManager.postedEvents);
        po.BlowAwayTrash();
        Assert.True(trash.velocity.x > 0 && trash.angularVelocity > 0);
        // With no level outro the game is complete at once.
        po.CutsceneComplete();
        Assert.Contains("SFX/3DEmitters/CurrentAmbiLoop", EventManager.stoppedEvents);
        // The results scene must load within 1.6 seconds of completion.
        Host.RunFor(1.6f);
        Assert.Equal("ResultsScene", Scene);
    }

    [Fact]
    public void LevelEndPlaysPropOutroThenLevelOutroAndLoadsResultsWithStars()
    {
        PropOutroCutscene_4 po = null;
        LevelOutroCutscene lo = null;
        Level(root =>
        {
            for (int i = 0; i < 4; i++) Make<Animator>("Bubble" + i, root.transform).gameObject.AddComponent<Bubble>();
            level.m_propOutroCutscene = (po = Cutscene<PropOutroCutscene_4>("PropOutro", root.transform, "DX/Outro/Hooray")).gameObject;
            po.m_propContainer = Go("Claw", po.transform).transform;
            po.m_secondaryPropContainers = new[] { Go("Shell", po.transform) };
            po.m_propCrab = Make<PlayFabricOnObject>("OutroCrab").gameObject;
            lo = Cutscene<LevelOutroCutscene>("LevelOutro", root.transform, "DX/Outro/Bye");
            lo.m_bubbles = lo.transform.Find("BubbleTransition").gameObject;
            level.m_levelOutroCutscene = lo.gameObject;
            // Kept inactive; completing the prop outro must activate it with its Cameras child off
            // until its bubbles have run.
            lo.gameObject.SetActive(false);
        });
        // A score of 2 is expected to give 2 stars and a final score of 2.
        ScoreManager.Instance.IncrementScore(2);
        EventManager.SetEventLength("DX/Props/Tuba", 1f);
        // Cleared so Posted sees only the events from the level end onwards.
        EventManager.postedEvents.Clear();
        Touch(Make<BoxCollider2D>("PropEndLevel").gameObject.AddComponent<PropEndLevel>());
        // Reaching the end stops idle checks, control and the initial path, and shows the prop
        // outro with its cameras and a tuba clone in the claw.
        Assert.True(!level.checkIdle && !Control && !scroller.m_initialCameraPath.isPlaying);
        Assert.True(po.gameObject.activeSelf && po.transform.Find("Cameras").gameObject.activeSelf);
        Assert.Equal("TubaPropPrefab(Clone)", po.m_propContainer.GetChild(0).name);
        Host.Step();
        // The crab's PlayFabricOnObject component must be gone after one frame.
        Assert.True(po.m_propCrab.GetComponent<PlayFabricOnObject>() == null);
        po.AttachInGamePropShell();
        Assert.Equal("TubaPropPrefab(Clone)", po.m_secondaryPropContainers[0].transform.GetChild(0).name);
        // The outro line (1 s) and the tuba name (1 s) play in sequence, so VOComplete is still
        // false at 1.2 seconds and true by 2.4.
        po.AddVOToSequence(0);
        po.AddPropNameVOToSequence();
        Host.RunFor(1.2f);
        Assert.False(po.GetComponent<Animator>().GetBool("VOComplete"));
        Host.RunFor(1.2f);
        Assert.True(po.GetComponent<Animator>().GetBool("VOComplete"));
        po.transform.Find("BubbleTransition").gameObject.SetActive(true);
        Host.RunFor(2f);
        Assert.False(dory.gameObject.activeSelf);
        po.CutsceneComplete();
        Host.Step();
        Assert.True(lo.gameObject.activeSelf && !lo.transform.Find("Cameras").gameObject.activeSelf);
        lo.ActivateBubbles();
        Host.RunFor(2f);
        // After the level outro's bubbles run for 2 seconds, its cameras are on and the prop outro
        // has been destroyed.
        Assert.True(lo.transform.Find("Cameras").gameObject.activeSelf && po == null);
        lo.AddVOToSequence(0);
        Host.RunFor(1.2f);
        Assert.True(lo.GetComponent<Animator>().GetBool("VOComplete"));
        var lines = new[] { "DX/Outro/Hooray", "DX/Props/Tuba", "SFX/Ambis/ReefAmbiLoop", "DX/Outro/Bye" };
        // The lines from both outros and the reef ambience are expected in exactly this order.
        Assert.Equal(lines, Posted(lines));
        lo.CutsceneComplete();
        Host.RunFor(1.6f);
        Assert.Equal("ResultsScene", Scene);
        Assert.True(GlobalSettings.numStarsEarned == 2 && GlobalSettings.finalLevelScore == 2);
    }
}
