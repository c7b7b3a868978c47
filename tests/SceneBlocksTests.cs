/*
 * Builds small scenes from bare GameObjects and drives gameplay components by sending Unity
 * messages, entering animator states, toggling renderer visibility and advancing host time. The
 * assertions read recorded Fabric posts and stops, Debug.Logs, animator parameters, and whether
 * objects still exist, using Unity's == null for destroyed objects. Tagged, Counting, NoExceptions
 * and Prefab supply the shared setup. Setup always ends with a Host.Step before any message is
 * sent, so the components have started before they are tested.
 */
using System.Collections.Generic;
using Fabric;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

// J32-J35: contact reactions, animator and Spine helpers, off-screen culling, spawning.
public class SceneBlocksTests : GameTest
{
    /// <summary>
    /// Both a 2D and a 3D collider are added so one object can be passed to the 2D and the 3D
    /// contact handlers alike.
    /// </summary>
    static GameObject Tagged(string name, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Fails the test if any log line starts with "Exception", catching errors thrown during the
    /// stepped frames.
    /// </summary>
    static void NoExceptions() => Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("Exception"));

    /// <summary>
    /// Every listener appends to the same list, so the order in which reactions fire can be
    /// asserted.
    /// </summary>
    static UnityEvent Counting(List<string> calls, string name)
    {
        var e = new UnityEvent();
        e.AddListener(() => calls.Add(name));
        return e;
    }

    [Fact]
    public void ContactFromPlayerFiresEveryReactionOnTheObject()
    {
        // Level_3 is made the active scene first, so the reset zone at the end can be seen
        // reloading it.
        SceneManager.LoadScene("Level_3");
        Host.Step();
        var calls = new List<string>();
        var player = Tagged("Dory", "Player");
        var gate = Tagged("Gate", "Untagged");
        var tags = new[] { "Player" };
        gate.AddComponent<OnCollisionEnter2DCallFunction>().m_targetFunctions = Counting(calls, "2d");
        var doomed = new GameObject("Rock");
        gate.AddComponent<OnCollisionEnter2DDestroy>().m_objectsToDestroy = new Object[] { doomed };
        var path = Make<CameraPath>("Path");
        // The path runs 10 units along x; after 0.5 s the rider is expected near the midpoint,
        // between 4.5 and 5.5.
        path.points.AddRange(new[] { Vector3.zero, new Vector3(10, 0, 0) });
        var pathAnim = path.gameObject.AddComponent<CameraPathAnimator>();
        pathAnim.animationObject = new GameObject("Rider").transform;
        gate.AddComponent<OnCollisionEnter2DPlayCameraPath>().m_cameraPaths = new[] { pathAnim };
        gate.AddComponent<OnCollisionEnter2DPlayFabric>().m_fabricEventNames = new[] { "SFX/Open", "SFX/Bell" };
        gate.AddComponent<OnCollisionEnter2DStopFabric>().m_fabricEventNames = new[] { "Music/Ambient" };
        var sparkle = Make<ParticleSystem>("Sparkle");
        sparkle.playOnAwake = false;
        gate.AddComponent<OnCollisionEnter2DPlayParticle>().m_particleSystems = new[] { sparkle };
        var anim = Make<Animator>("GateAnimator", gate.transform);
        var setBool = gate.AddComponent<OnCollisionEnter2DSetBool>();
        (setBool.m_animator, setBool.m_boolNames, setBool.m_boolValues) = (anim, new[] { "Open", "Closed" }, new[] { true, false });
        // Closed starts true so the test can see SetBool turn it false.
        anim.SetBool("Closed", true);
        var setTrigger = gate.AddComponent<OnCollisionEnter2DSetTrigger>();
        (setTrigger.m_triggerNames, setTrigger.m_validTags) = (new[] { "Shake" }, tags);
        var got = new List<object>();
        var relay = gate.AddComponent<OnCollisionEnter2DEmitSignal>();
        relay.m_validTags = tags;
        relay.OnCollisionSignal.Connect(got.Add);
        var exit = gate.AddComponent<OnCollisionExit2DEmitSignal>();
        exit.m_validTags = tags;
        exit.OnTriggerSignal.Connect(got.Add);
        var relay3d = gate.AddComponent<OnCollisionEnterEmitSignal>();
        relay3d.m_validTags = tags;
        relay3d.OnTriggerSignal.Connect(got.Add);
        var call3d = gate.AddComponent<OnCollisionEnterCallFunction>();
        (call3d.m_validTags, call3d.m_targetFunctions) = (tags, Counting(calls, "3d"));
        Host.Step();

        // Four messages are sent: 2D collision enter, 2D trigger exit, 3D trigger enter and 3D
        // collision enter. The expected calls "2d", "3d", "3d" show the 3D call-function reacting
        // to both 3D messages and the 2D one to the collision only.
        var hit = new Collision2D(player);
        gate.SendMessage("OnCollisionEnter2D", hit);
        // The exit relay reacts to OnTriggerExit2D and emits the gate object itself, which is the
        // second entry in got.
        gate.SendMessage("OnTriggerExit2D", hit.collider);
        gate.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        gate.SendMessage("OnCollisionEnter", new Collision(player));
        Host.RunFor(0.5f);

        Assert.Equal(new[] { "2d", "3d", "3d" }, calls);
        // After Destroy, Unity's overloaded equality makes the dead reference compare equal to
        // null.
        Assert.True(doomed == null);
        Assert.True(pathAnim.isPlaying);
        Assert.InRange(pathAnim.animationObject.position.x, 4.5f, 5.5f);
        // These exact lists also prove that no other events were posted or stopped.
        Assert.Equal(new[] { "SFX/Open", "SFX/Bell" }, EventManager.postedEvents);
        Assert.Equal(new[] { "Music/Ambient" }, EventManager.stoppedEvents);
        Assert.True(sparkle.isPlaying);
        Assert.True(anim.GetBool("Open") && !anim.GetBool("Closed") && anim.GetBool("Shake"));
        Assert.Equal(new object[] { hit, gate, player.GetComponent<Collider>() }, got);

        // The player touching the reset zone reloads Level_3 within 1.6 s. The reload destroys the
        // gate, and the camera fade overlay ends clear.
        Tagged("ResetZone", "Untagged").AddComponent<OnTriggerResetLevel>().SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Host.RunFor(1.6f);
        Assert.True(gate == null);
        Assert.Equal("Level_3", SceneManager.GetActiveScene().name);
        Assert.Equal(Color.clear, Object.FindObjectOfType<CameraFade>().targetScreenOverlayColor);
        NoExceptions();
    }

    [Fact]
    public void ContactsFromOtherTagsDisabledKindsAndSpentOnceOnlyReactionsDoNothing()
    {
        var calls = new List<string>();
        var player = Tagged("Dory", "Player");
        var shark = Tagged("Bruce", "Enemy");
        var gate = Tagged("Gate", "Untagged");
        var tags = new[] { "Player" };
        var once = gate.AddComponent<OnCollisionEnter2DCallFunction>();
        (once.m_validTags, once.m_onlyOnce, once.m_testTriggers, once.m_targetFunctions) = (tags, true, false, Counting(calls, "once"));
        var any = gate.AddComponent<OnCollisionEnter2DPlayFabric>();
        (any.m_fabricEventNames, any.m_testCollisions) = (new[] { "SFX/Bump" }, false);
        var anim = Make<Animator>("GateAnimator", gate.transform);
        var setTrigger = gate.AddComponent<OnCollisionEnter2DSetTrigger>();
        (setTrigger.m_triggerNames, setTrigger.m_validTags, setTrigger.m_onlyOnce) = (new[] { "Shake" }, tags, true);
        var relay = gate.AddComponent<OnCollisionEnter2DEmitSignal>();
        (relay.m_validTags, relay.m_testCollisions) = (tags, false);
        int relayed = 0;
        relay.OnCollisionSignal.Connect(c => relayed++);
        relay.OnTriggerSignal.Connect(g => relayed++);
        var reset = Tagged("ResetZone", "Untagged").AddComponent<OnTriggerResetLevel>();
        Host.Step();

        gate.SendMessage("OnCollisionEnter2D", new Collision2D(shark));
        gate.SendMessage("OnTriggerEnter2D", shark.GetComponent<Collider2D>());
        // The shark touching the reset zone must not start a transition, so no TransitionWithFade
        // is created.
        reset.SendMessage("OnTriggerEnter2D", shark.GetComponent<Collider2D>());
        Host.Step();
        Assert.True(calls.Count == 0 && relayed == 0 && !anim.GetBool("Shake"));
        Assert.Equal(new[] { "SFX/Bump" }, EventManager.postedEvents);
        Assert.Null(Object.FindObjectOfType<TransitionWithFade>());

        gate.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        gate.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Host.Step();
        // The trigger is cleared so that only a second, disallowed firing could set Shake again.
        anim.ResetTrigger("Shake");
        gate.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        gate.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Host.Step();
        Assert.True(calls.Count == 1 && relayed == 2 && !anim.GetBool("Shake"));
        Assert.True(gate.GetComponent<OnCollisionEnter2DCallFunction>() == null && gate.GetComponent<OnCollisionEnter2DSetTrigger>() == null);
        Assert.Equal(3, EventManager.postedEvents.Count);
    }

    [Fact]
    public void AnimatorAndSpineHelpersActOnTheirStatesCallsAndEvents()
    {
        var calls = new List<string>();
        var prop = new GameObject("Prop");
        var anim = Make<Animator>("PropAnimator", prop.transform);
        // A second layer named Face lets the signal helper, set to layer index 1, listen
        // separately from layer 0.
        anim.AddLayer("Face");
        prop.AddComponent<CallFunctionOnMecanimTag>().m_targetFunctions = Counting(calls, "function");
        var emit = prop.AddComponent<EmitSignalOnMecanimTag>();
        emit.m_layerIndex = 1;
        emit.MecanimSignal.Connect(() => calls.Add("signal"));
        var rock = new GameObject("Rock");
        prop.AddComponent<DestroyOnMecanimTag>().m_objectToDestroy = rock;
        var random = prop.AddComponent<RandomMecanimStartPosition>();
        (random.m_animator, random.m_animationName) = (anim, "Sway");
        var index = anim.AddBehaviour<SetRandomMecanimIndex>("Sway");
        // With both bounds at 4, the random index can only be 4.
        index.m_rangeLowerBound = index.m_rangeUpperBound = 4;
        anim.gameObject.AddComponent<OffsetAnimator>().m_paramValue = 0.25f;
        Host.Step();
        Assert.Equal("Sway", anim.GetCurrentStateName());
        Assert.InRange(anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 0f, 1.1f);
        Assert.True(anim.GetInteger("index") == 4 && anim.GetFloat("AnimOffset") == 0.25f);

        // ExecuteFunction on layer 0 and EmitSignal on layer 1 each fire their own helper. Destroy
        // then removes only the configured rock and leaves the prop alive.
        anim.EnterState("Wave", "ExecuteFunction");
        anim.EnterState("Smile", "EmitSignal", 1);
        Host.Run(3);
        anim.EnterState("Crumble", "Destroy");
        Host.Run(3);
        Assert.True(rock == null && prop != null);

        var pivot = new GameObject("DoryYAxisPivot").transform;
        pivot.SetParent(new GameObject("Dory").transform, false);
        var doryAnim = Make<Animator>("DoryAnimator", pivot);
        doryAnim.AddBehaviour<ChooseRandomIdle>("Idle");
        doryAnim.AddBehaviour<ResetIdleTimer>("IdleVariant");
        doryAnim.AddBehaviour<TestTurnSideToSide>("Turn");
        doryAnim.EnterState("Idle");
        // IdleTimer grows with time spent in Idle, to about 1 after 1 s.
        Host.RunFor(1f);
        Assert.InRange(doryAnim.GetFloat("IdleTimer"), 0.95f, 1.05f);
        doryAnim.SetFloat("RandomIdle", 2);
        doryAnim.EnterState("IdleVariant");
        // Passing through IdleVariant and Turn is expected to reset RandomIdle from 2 to 0, and
        // re-entering Idle zeroes IdleTimer.
        doryAnim.EnterState("Turn");
        Assert.Equal(0f, doryAnim.GetFloat("RandomIdle"));
        doryAnim.EnterState("Idle");
        Assert.Equal(0f, doryAnim.GetFloat("IdleTimer"));

        var trigger = new GameObject("Triggers").AddComponent<AnimatorTrigger>();
        (trigger.child1, trigger.child2) = (anim, doryAnim);
        // Child 2 gets its integer "state" parameter set to 3, and child 1 is switched straight to
        // the Bow state.
        trigger.TriggerChild_2(3);
        trigger.TriggerChild_1_Anim("Bow");
        Assert.True(doryAnim.GetInteger("state") == 3 && anim.GetCurrentStateName() == "Bow");

        var spine = Make<SkeletonAnimation>("Hank");
        spine.AnimationName = "walk";
        // The spine track starts 2.5 s in, so after one frame its time lies between 2.5 and 2.6.
        spine.gameObject.AddComponent<OffsetSpineAnimation>().m_startTimeInSecs = 2.5f;
        var spineTrigger = new GameObject("SpineTriggers").AddComponent<SpineTrigger>();
        spineTrigger.child3 = spine;
        Host.Step();
        Assert.InRange(spine.state.GetCurrent(0).Time, 2.5f, 2.6f);
        // The new animation on child 3 is expected to loop.
        spineTrigger.TriggerSpine_3("wave");
        Assert.True(spine.AnimationName == "wave" && spine.state.GetCurrent(0).Loop);

        var bubble = new GameObject("Bubble");
        bubble.AddComponent<Animator>();
        // Adding Bubble is expected to bring a GenericAnimationComplete component. Its aniTrigger
        // message emits the signal, and aniComplete destroys the bubble.
        bubble.AddComponent<Bubble>();
        bubble.GetComponent<GenericAnimationComplete>().aniTriggerSignal.Connect(() => calls.Add("trigger"));
        bubble.SendMessage("aniTrigger");
        bubble.SendMessage("aniComplete");
        Host.Step();
        Assert.Equal(new[] { "function", "signal", "trigger" }, calls);
        Assert.True(bubble == null);
        NoExceptions();
    }

    [Fact]
    public void TagHelpersFireOncePerEntryOnTheirLayerAndUnsetChildrenOnlyWarn()
    {
        var calls = new List<string>();
        var prop = new GameObject("Prop");
        var anim = prop.AddComponent<Animator>();
        anim.AddLayer("Face");
        prop.AddComponent<CallFunctionOnMecanimTag>().m_targetFunctions = Counting(calls, "function");
        var emit = prop.AddComponent<EmitSignalOnMecanimTag>();
        emit.MecanimSignal.Connect(() => calls.Add("signal"));
        // This destroy helper has no target set, so the Destroy tag below is expected to remove
        // the prop itself.
        prop.AddComponent<DestroyOnMecanimTag>();
        Host.Step();

        // The entries alternate between tagged and plain states; from these five entries the
        // expected list records exactly three reactions, in entry order.
        anim.EnterState("Wave", "ExecuteFunction", 1);
        anim.EnterState("Idle");
        Host.Run(2);
        anim.EnterState("Wave", "ExecuteFunction");
        Host.Run(2);
        anim.EnterState("Smile", "EmitSignal");
        Host.Run(2);
        anim.EnterState("Wave", "ExecuteFunction");
        Host.Step();
        anim.EnterState("Smile", "EmitSignal");
        Host.Step();
        Assert.Equal(new[] { "function", "signal", "function" }, calls);

        var trigger = prop.AddComponent<AnimatorTrigger>();
        // Calls on children that were never assigned only log a "Warning: ... is not set" line
        // naming the child, instead of throwing.
        trigger.TriggerChild_3(1);
        trigger.TriggerChild_1_Anim("Bow");
        prop.AddComponent<SpineTrigger>().TriggerSpine_6("wave");
        foreach (var warning in new[] { "AnimatorTrigger :: Child 3", "AnimatorTrigger :: Child 1", "SpineTrigger :: Child 6" })
            Assert.Contains("Warning: " + warning + " is not set", Debug.Logs);

        Assert.True(prop != null);
        anim.EnterState("Crumble", "Destroy");
        Host.Step();
        Assert.True(prop == null);
    }

    [Fact]
    public void OffscreenWorkStopsUntilSeenAndCameraPathStartsWhenSeen()
    {
        var hank = Make<MeshRenderer>("Hank");
        var spine = hank.gameObject.AddComponent<SkeletonAnimation>();
        (spine.loop, spine.AnimationName) = (true, "idle");
        hank.gameObject.AddComponent<SpineStopper>();
        var crab = Make<MeshRenderer>("Crab");
        var crabSpine = crab.gameObject.AddComponent<SkeletonAnimator>();
        crab.gameObject.AddComponent<StopSpineOffscreen>();
        var kelp = Make<Animator>("Kelp");
        kelp.EnterState("Sway");
        var kelpSprite = Make<SpriteRenderer>("KelpSprite", kelp.transform);
        kelpSprite.gameObject.AddComponent<StopAnimatorOffscreen>();
        var fizz = Make<MeshRenderer>("Bubbles");
        var bubbles = fizz.gameObject.AddComponent<ParticleSystem>();
        var inner = Make<ParticleSystem>("Inner", fizz.transform);
        fizz.gameObject.AddComponent<StopParticlesOffscreen>();
        var path = Make<CameraPath>("FishPath");
        path.points.AddRange(new[] { Vector3.zero, new Vector3(0, 10, 0) });
        var pathAnim = path.gameObject.AddComponent<CameraPathAnimator>();
        pathAnim.animationObject = new GameObject("Fish").transform;
        var marker = Make<SpriteRenderer>("Marker", path.transform);
        marker.gameObject.AddComponent<StartCameraPathWhenSeen>();
        // These renderers are the ones whose visibility the test switches together.
        var seen = new Renderer[] { hank, crab, kelpSprite, fizz, marker };

        // While nothing has been seen, both spine components and the kelp animator are disabled.
        // Neither particle system plays, and the path has not started.
        Host.RunFor(0.5f);
        Assert.False(spine.enabled || crabSpine.enabled || kelp.enabled || bubbles.isPlaying || inner.isPlaying || pathAnim.isPlaying);

        // After becoming visible, everything resumes. With 0.5 s visible, spine time and kelp
        // normalized time are near 0.5, and the fish is near the middle of its 10 unit y path.
        foreach (var r in seen) r.SetVisible(true);
        Host.RunFor(0.5f);
        Assert.True(spine.enabled && crabSpine.enabled && kelp.enabled && bubbles.isPlaying && inner.isPlaying);
        Assert.InRange(spine.state.GetCurrent(0).Time, 0.45f, 0.55f);
        Assert.InRange(kelp.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.45f, 0.55f);
        Assert.InRange(pathAnim.animationObject.position.y, 4.5f, 5.5f);

        // Hidden again, the work stops. The spine time stays near 0.5, so time spent off screen
        // does not advance it.
        foreach (var r in seen) r.SetVisible(false);
        Host.RunFor(0.5f);
        Assert.False(spine.enabled || crabSpine.enabled || kelp.enabled || bubbles.isPlaying || inner.isPlaying);
        Assert.InRange(spine.state.GetCurrent(0).Time, 0.45f, 0.55f);
        NoExceptions();
    }

    /// <summary>
    /// The prefab is registered with the host under "Prefabs/" plus its name, so the spawners can
    /// use it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Host.RegisterResource("Prefabs/" + name, prefab);
        return prefab;
    }

    [Fact]
    public void SpawnersPlaceAndEmitCopiesThatDestroyOnTime()
    {
        var spot = new GameObject("ShellSpot");
        spot.transform.position = new Vector3(5, 2, 0);
        var spawnPrefab = spot.AddComponent<SpawnPrefab>();
        (spawnPrefab.m_prefab, spawnPrefab.m_parent) = (Prefab("Shell"), spot.transform);
        var bubble = Prefab("Bubble");
        bubble.AddComponent<DestroyAfterDelay>().m_delay = 1f;
        var container = new GameObject("Bubbles").transform;
        var spawner = new GameObject("BubbleSpawner").AddComponent<SpawnPrefabWithinCube>();
        spawner.transform.position = new Vector3(10, 0, 0);
        // The cube has its center at x 10 and a scale of 2 by 4, so copies land within x 9 to 11
        // and y -2 to 2, half the scale on each side.
        spawner.transform.localScale = new Vector3(2, 4, 1);
        (spawner.m_prefabToSpawn, spawner.m_parentContainer, spawner.m_spawnAutomatically) = (bubble, container, true);
        var spawned = new List<GameObject>();
        spawner.objectSpawnedSignal.Connect(spawned.Add);
        // The default badge is destroyed in any version. The second clears that flag and sets only
        // one platform flag, and it is still expected to be gone.
        var ad = new GameObject("AnyVersionBadge").AddComponent<DestroyInAppVersion>();
        var googleOnly = new GameObject("GoogleBadge").AddComponent<DestroyInAppVersion>();
        (googleOnly.m_destroyAnyVersion, googleOnly.m_destroyGoogle) = (false, true);
        Host.RunFor(1.2f);

        var shell = spot.transform.GetChild(0);
        Assert.Equal("Shell(Clone)", shell.name);
        Assert.Equal(new Vector3(5, 2, 0), shell.position);
        Assert.True(spawned.Count == 3 && spawned[0] == null && container.childCount == 2);
        foreach (var b in new[] { spawned[1], spawned[2] })
        {
            Assert.Same(container, b.transform.parent);
            Assert.InRange(b.transform.position.x, 9f, 11f);
            Assert.InRange(b.transform.position.y, -2f, 2f);
        }
        Assert.True(ad == null && googleOnly == null);
        NoExceptions();
    }

    [Fact]
    public void SpawnersHoldBackWhenOffOrUnsetAndDelayFollowsScaledTime()
    {
        // A missing prefab only logs a warning that names the GameObject.
        new GameObject("NoPrefab").AddComponent<SpawnPrefab>();
        var off = new GameObject("Off").AddComponent<SpawnPrefab>();
        (off.m_prefab, off.m_parent, off.m_spawnGoogle) = (Prefab("Shell"), off.transform, false);
        var spawner = new GameObject("BubbleSpawner").AddComponent<SpawnPrefabWithinCube>();
        // Automatic spawning is not switched on here, so no Bubble copy appears over time.
        spawner.m_prefabToSpawn = Prefab("Bubble");
        var iosOnly = new GameObject("IOSBadge").AddComponent<DestroyInAppVersion>();
        iosOnly.m_destroyAnyVersion = false;
        // This badge clears the any-version flag and sets only the three other platform flags, so
        // it is expected to survive.
        iosOnly.m_destroyIOSVersion = iosOnly.m_destroyTVOSVersion = iosOnly.m_destroyAmazon = true;
        var timed = new GameObject("Timed").AddComponent<DestroyAfterDelay>();
        // At half time scale, 1.5 s of host time is 0.75 scaled seconds and the timed object
        // survives. After 0.6 s more the total is 1.05 and it is gone.
        Time.timeScale = 0.5f;
        Host.RunFor(1.5f);

        Assert.Contains("Warning: A prefab wasn't set on the SpawnPrefab component on GameObject named: NoPrefab", Debug.Logs);
        Assert.True(off.transform.childCount == 0 && GameObject.Find("Bubble(Clone)") == null && iosOnly != null && timed != null);
        Host.RunFor(0.6f);
        Assert.True(timed == null);
        // A manual spawn with no container set has no parent, and with the spawner at the origin
        // at unit scale its x falls within -0.5 to 0.5.
        var manual = spawner.SpawnObject();
        Assert.Null(manual.transform.parent);
        Assert.InRange(manual.transform.position.x, -0.5f, 0.5f);
    }
}
