/*
 * Builds small scenes by hand: bubbles under a ScoreManager with its HUD, the fish with its
 * pivots, camera rig and game manager, enemies, a squid, and a current on a path terrain. Tests
 * drive these scenes by sending trigger and collision messages directly and by advancing the host
 * clock. Assertions read animator parameters and states, posted Fabric events, HUD text, body
 * velocities and global score settings.
 */
using System.Collections.Generic;
using System.Linq;
using Fabric;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// J23-J25: bubbles and score, enemies, currents.
public class BubblesEnemiesCurrentsTests : GameTest
{
    /// <summary>
    /// Filled by Score and Fish; a test that skips those helpers leaves them null.
    /// </summary>
    Text _count;
    Animator _hudBubble, _fishAnim;
    GameObject _fish;
    Collider2D _fishCollider;
    Rigidbody2D _fishBody;
    Transform _cam;

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the child keeps a zero local position and sits on its
        // parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A bare collider tagged Player, passed as the other collider in trigger messages.
    /// </summary>
    static Collider2D Player() => new GameObject("Dory") { tag = "Player" }.AddComponent<CircleCollider2D>();

    /// <summary>
    /// Matches by prefix, so "DX/Gameplay/Collide" also counts a posted "DX/Gameplay/Collide2".
    /// </summary>
    static int Posted(string prefix) => EventManager.postedEvents.Count(e => e.StartsWith(prefix));

    // The bubble HUD and a ScoreManager holding bubbles of the given points (and one hidden bubble).
    ScoreManager Score(int hiddenPoints, params int[] points)
    {
        var hud = new GameObject("BubbleCounterPrefab");
        hud.AddComponent<Animator>();
        (_count = Make<Text>("Count", hud.transform)).text = "0";
        _hudBubble = Make<Animator>("BubbleCollectable", hud.transform);
        var root = new GameObject("Bubbles");
        foreach (var p in points) MakeBubble<Bubble>(root.transform, p);
        // The hidden bubble is inactive, so GetComponentsInChildren skips it, yet its points count
        // in the total: Score(2, 1, 5) gives a share of 5 / (1 + 5 + 2).
        if (hiddenPoints > 0) MakeBubble<Bubble>(root.transform, hiddenPoints, false);
        return root.AddComponent<ScoreManager>();
    }

    // A bubble as a level places it: its animator, a trigger and the contact relay wired to Collected.
    static T MakeBubble<T>(Transform parent, int points, bool active = true) where T : Bubble
    {
        var go = new GameObject("Bubble");
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        go.AddComponent<Animator>();
        var b = go.AddComponent<T>();
        b.m_pointValue = points;
        var relay = go.AddComponent<OnCollisionEnter2DCallFunction>();
        relay.m_targetFunctions = new UnityEvent();
        relay.m_targetFunctions.AddListener(b.Collected);
        return b;
    }

    // The fish with its pivots and effects, the camera rig with its shake, the game manager and the voice controller.
    DoryController Fish()
    {
        // Layer 8 is the layer the current's effectors must mask; the current test expects
        // colliderMask 1 << 8, which is 256.
        _fish = new GameObject("Dory") { tag = "Player", layer = 8 };
        _fishBody = _fish.AddComponent<Rigidbody2D>();
        _fishCollider = _fish.AddComponent<CircleCollider2D>();
        _fishAnim = Make<Animator>("DoryAnimator", Child("DoryYAxisPivot", _fish.transform).transform);
        Child("DoryCameraTarget", _fish.transform);
        // Starts inactive, so the eel test can see the shock switch it on.
        Make<ParticleSystem>("ShockParticles", _fish.transform).gameObject.SetActive(false);
        // The lost-bubbles particles added below have playOnAwake off, so isPlaying in the enemy
        // test can only come from the hit.
        var dory = _fish.AddComponent<DoryController>();
        (dory.m_bubblesLostParticles = Make<ParticleSystem>("BubblesLost", _fish.transform)).playOnAwake = false;

        var rig = new GameObject("CameraRig");
        var cam = Make<Camera>("Main Camera", rig.transform);
        cam.orthographic = true;
        cam.tag = "MainCamera";
        _cam = cam.transform;
        var shake = rig.AddComponent<PerlinShake>();
        shake.m_shakeDefinitons = new[] { new Vector3(0.3f, 4, 0.1f), new Vector3(0.5f, 4, 0.3f), new Vector3(1, 4, 0.5f) };
        shake.m_objectsToShake = new[] { cam.gameObject };
        rig.AddComponent<DoryCameraController>();
        new GameObject("GameManager").AddComponent<GameManager>();
        Make<Animator>("DoryLipSync").gameObject.AddComponent<DoryLipSyncController>();
        return dory;
    }

    [Fact]
    public void CollectedBubblesScorePopAndGiveStars()
    {
        var score = Score(0, 1, 1, 1, 1);
        // GameObject.Find sees only active objects, so the HUD must stay hidden until ShowHUD.
        Assert.Null(GameObject.Find("BubbleCounterPrefab"));
        score.ShowHUD();
        var player = Player();
        var bubbles = score.GetComponentsInChildren<Bubble>();

        bubbles[0].SendMessage("OnTriggerEnter2D", player);
        bubbles[1].SendMessage("OnTriggerEnter2D", player);
        Assert.Equal("2", _count.text);
        Assert.True(bubbles[0].GetComponent<Animator>().GetBool("Pop"));
        Assert.Equal(2, Posted("SFX/Collectibles/BubbleCollect"));
        bubbles[0].SendMessage("aniComplete");
        Host.Step();
        // Unity's == null is true for a destroyed object even though the reference is still held.
        Assert.True(bubbles[0] == null);

        score.DetermineNumStarsEarned();
        // Two of four points gives score 2, share 0.5 and two stars.
        Assert.Equal((2, 0.5f, 2), (GlobalSettings.finalLevelScore, GlobalSettings.finalBubblePercent, GlobalSettings.numStarsEarned));
    }

    [Fact]
    public void BigBubblesCountUpDeathCostsTenAndStarsFollowTheShare()
    {
        var score = Score(2, 1, 5);
        score.ShowHUD();
        // Index 1 is the five-point bubble, because the inactive hidden bubble is not returned.
        score.GetComponentsInChildren<Bubble>()[1].SendMessage("OnTriggerEnter2D", Player());
        Assert.Equal("0", _count.text);
        // The count shows "0" right after the pickup and must reach "5" within 1.1 s.
        Host.RunFor(1.1f);
        Assert.Equal("5", _count.text);
        score.DetermineNumStarsEarned();
        // A share of 5 / 8 = 0.625 gives three stars, against two for 0.5 in the previous test.
        Assert.Equal((5f / 8f, 3), (GlobalSettings.finalBubblePercent, GlobalSettings.numStarsEarned));

        // Dying pops the HUD bubble and, from 5 points, must leave a score of 0 that still earns
        // one star.
        score.DoryDied();
        Assert.True(_hudBubble.GetBool("Pop"));
        Host.RunFor(1.1f);
        Assert.Equal("0", _count.text);
        score.DetermineNumStarsEarned();
        Assert.Equal((0, 1), (GlobalSettings.finalLevelScore, GlobalSettings.numStarsEarned));
    }

    [Fact]
    public void SuperBubblePopsInTurnAndTrailSpawnsOneByOne()
    {
        var super = MakeBubble<SuperBubble>(null, 5);
        super.m_popSFX = new[] { "SFX/Pop1", "SFX/Pop2" };
        super.SendMessage("BubblePopped");
        super.SendMessage("BubblePopped");
        Assert.Equal(new[] { "SFX/Pop1", "SFX/Pop2" }, EventManager.postedEvents.Where(e => e.StartsWith("SFX/Pop")));

        var trail = new GameObject("Trail").AddComponent<SpawnBubbleTrail>();
        var anims = trail.m_bubbleTrail = Enumerable.Range(0, 3).Select(i => MakeBubble<Bubble>(trail.transform, 1, false).GetComponent<Animator>()).ToArray();
        trail.Spawn();
        // 0.35 s is 21 frames, by which point the first bubble is animating in while the second is
        // still inactive.
        Host.RunFor(0.35f);
        Assert.Equal(("BubbleAnimateIn", false), (anims[0].GetCurrentStateName(), anims[1].gameObject.activeSelf));
        // By 0.8 s all three are active and the trail object has destroyed itself.
        Host.RunFor(0.45f);
        Assert.True(anims[2].gameObject.activeSelf && trail == null);

        var pop = Make<Animator>("Pop");
        pop.AddBehaviour<OnBubblePop>("Pop");
        // Entering Pop then Idle must post the collect sound and hide the object.
        pop.EnterState("Pop");
        pop.EnterState("Idle");
        Assert.True(EventManager.postedEvents.Last() == "SFX/Collectibles/BubbleCollect" && !pop.gameObject.activeSelf);
    }

    static T Enemy<T>() where T : Enemy
    {
        var c = Make<CircleCollider2D>(typeof(T).Name);
        // Placed at x = 2, right of the fish at the origin, so a knockback away from it shows as a
        // negative x change in Kick.
        c.transform.position = new Vector3(2, 0, 0);
        return c.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Sends one collision with the fish as the other object and returns only the velocity change
    /// it caused.
    /// </summary>
    Vector2 Kick(Enemy e)
    {
        var before = _fishBody.velocity;
        e.SendMessage("OnCollisionEnter2D", new Collision2D(_fish));
        return _fishBody.velocity - before;
    }

    [Fact]
    public void EnemyContactStunsShakesCostsBubblesAndKnocksBack()
    {
        var score = Score(0, 1);
        var dory = Fish();
        var enemy = Enemy<Enemy>();
        var spine = Make<SkeletonAnimation>("Skeleton", enemy.transform);
        spine.AnimationName = "Idle";
        enemy.m_collisionAnimationName = "Hit";
        int hits = 0;
        dory.m_sigDoryHit.Connect(() => hits++);
        Host.Step();
        // Turned on first so the test can see the hit switch it off and see it come back within
        // 1.1 s.
        dory.SetIsUserControlled(true);
        // After this increment of 5, the hit must leave score 2 and play one lose-bubbles sound.
        score.IncrementScore(5);

        Assert.True(Kick(enemy).x < 0 && !_fishAnim.GetBool("IsUserControlled"));
        Assert.Equal((2, 1), (score.score, Posted("SFX/Collectibles/LoseBubbles")));
        Assert.True(dory.m_bubblesLostParticles.isPlaying);
        Assert.Equal(("Hit", "BumpIntoObstacle"), (spine.AnimationName, _fishAnim.GetCurrentStateName()));
        Assert.Equal((1, 1), (hits, Posted("DX/Gameplay/Collide")));
        Assert.Equal("SFX/NPC/DoryImpact", EventManager.postedEvents.Last());

        Host.Step();
        // One frame later the camera must be off its origin and the skeleton back on Idle.
        Assert.True(_cam.localPosition != Vector3.zero && spine.AnimationName == "Idle");
        Host.RunFor(1.1f);
        Assert.True(_fishAnim.GetBool("IsUserControlled") && _fishBody.velocity.x > 0);
        Assert.Equal("2", _count.text);
    }

    [Fact]
    public void EnemyKindsPuffShockPushAndSpeakTheirOwnWay()
    {
        Score(0, 1);
        Fish();
        var puffer = Enemy<PufferFishEnemy>();
        var puff = puffer.gameObject.AddComponent<Animator>();
        // The sensor child relays its trigger to PlayerIsClose, so the puff comes from the sensor,
        // not the body collider.
        var sensor = Make<CircleCollider2D>("Sensor", puffer.transform).gameObject.AddComponent<OnCollisionEnter2DCallFunction>();
        sensor.m_targetFunctions = new UnityEvent();
        sensor.m_targetFunctions.AddListener(puffer.PlayerIsClose);
        var eel = Enemy<EelEnemy>();
        eel.m_eelAnim = Make<Animator>("Eel", eel.transform);
        var directed = Enemy<DirectedForceEnemy>();
        // Set as (100, 50), yet with the fish on the enemy's left the push must have negative x
        // and positive y.
        directed.m_directedKnockbackForce = new Vector2(100, 50);
        Enemy hand = Enemy<HandEnemy>(), custom = Enemy<CustomVOEnemy>(), sun = Enemy<SunFishEnemy>();
        Host.Step();

        sensor.SendMessage("OnTriggerEnter2D", _fishCollider);
        Assert.True(puff.GetBool("Puff") && Posted("SFX/Obstacles/PufferInflate") == 1);
        Kick(puffer);
        Kick(eel);
        eel.Attack();
        Assert.True(puff.GetBool("Collision") && eel.m_eelAnim.GetBool("Attack"));
        Assert.True(_fish.transform.Find("ShockParticles").gameObject.activeSelf);

        var push = Kick(directed);
        Assert.True(push.x < 0 && push.y > 0 && Kick(hand).x < 0);
        ((HandEnemy)hand).doryIsOnLeft = false;
        // Once doryIsOnLeft is cleared, the hand must push the fish the other way.
        Assert.True(Kick(hand).x > 0);

        // Counts the collide lines before the two talking enemies, which must post their own
        // ReefFish lines and no collide line.
        Host.Step();
        int lines = Posted("DX/Gameplay/Collide");
        Kick(custom);
        Kick(sun);
        Assert.Equal(new[] { "DX/ReefFish/H-Hello", "DX/ReefFish/WatchGoing" }, EventManager.postedEvents.Where(e => e.StartsWith("DX/ReefFish")));
        Assert.Equal(lines, Posted("DX/Gameplay/Collide"));
    }

    [Fact]
    public void HarmlessObstaclesOnlyBumpLinesDoNotOverlapAndDeadlyOnesKill()
    {
        Score(0, 1);
        var dory = Fish();
        dory.m_doryDiedFabricEvent = "SFX/DoryDied";
        var rock = Enemy<Enemy>();
        // With no bubble loss and no input lockout, the hit only knocks the fish back and shakes
        // the camera.
        rock.m_bubbleLostOnContact = 0;
        rock.m_disableUserInputDuration = 0;
        var killer = Enemy<Enemy>();
        killer.transform.position = new Vector3(-2, 0, 0);
        killer.m_causesDeathOnContact = true;
        Host.Step();
        dory.SetIsUserControlled(true);

        // A collision from an object other than the fish must post nothing.
        rock.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Kelp")));
        Assert.Empty(EventManager.postedEvents);
        // A five-second collide line is already playing, so the rock's hit must not start another
        // and the prefix count stays at this one.
        EventManager.SetEventLength("DX/Gameplay/Collide2", 5);
        EventManager.Instance.PostEvent("DX/Gameplay/Collide2");
        Assert.True(Kick(rock).x < 0 && _fishAnim.GetBool("IsUserControlled"));
        Assert.Equal((0, 1), (Posted("SFX/Collectibles/LoseBubbles"), Posted("DX/Gameplay/Collide")));
        Host.Step();
        Assert.NotEqual(Vector3.zero, _cam.localPosition);

        // The deadly contact must still knock the fish back, deactivate it and post the set death
        // sound.
        Assert.True(Kick(killer).x > 0 && !_fish.activeSelf);
        Assert.Contains("SFX/DoryDied", EventManager.postedEvents);
    }

    [Fact]
    public void SquidArmsAttackFromTheirSensorsWithACooldown()
    {
        Fish();
        var squid = new GameObject("Squid");
        // Built inactive and switched on only once the arms, body and camera are assigned.
        squid.SetActive(false);
        Transform Area(string side)
        {
            var area = Child(side + "ArmArea", squid.transform);
            area.AddComponent<BoxCollider2D>().isTrigger = true;
            area.AddComponent<OnCollisionEnter2DEmitSignal>().m_validTags = new[] { "Player" };
            area.AddComponent<OnCollisionExit2DEmitSignal>().m_validTags = new[] { "Player" };
            return area.transform;
        }
        Transform left = Area("Left"), right = Area("Right");
        var edge = Child("Lights", squid.transform).AddComponent<AttachToScreenEdge>();
        edge.m_camera = _cam.GetComponent<Camera>();
        var enemy = squid.AddComponent<SquidEnemy>();
        enemy.m_camera = edge.m_camera;
        enemy.m_leftArm = Make<Animator>("LeftArm", left);
        enemy.m_rightArm = Make<Animator>("RightArm", right);
        enemy.m_body = Make<Animator>("Body", squid.transform);
        squid.SetActive(true);
        Host.Step();

        left.SendMessage("OnTriggerEnter2D", _fishCollider);
        Assert.True(enemy.m_rightArm.GetBool("Attack"));
        Host.RunFor(1);
        // After one second the left area has moved past x = -5 in local space.
        Assert.True(left.localPosition.x < -5);
        left.SendMessage("OnTriggerExit2D", _fishCollider);
        right.SendMessage("OnTriggerEnter2D", _fishCollider);
        // Entering the right area soon after must not make the left arm attack yet; 4.5 s later
        // the same entry does.
        Assert.False(enemy.m_leftArm.GetBool("Attack"));
        Host.RunFor(4.5f);
        right.SendMessage("OnTriggerEnter2D", _fishCollider);
        Assert.True(enemy.m_leftArm.GetBool("Attack") && left.localPosition.x > -1);
        _fish.transform.position = _cam.position + new Vector3(-7, 0, 0);
        Host.Step();
        // With the fish 7 units left of the camera, the edge attachment must take -1 as its
        // default viewport x.
        Assert.Equal(-1f, edge.m_viewportDefault.x);
    }

    [Fact]
    public void SickFishSneezesOnceAndEcholocationPingsAtRandomIntervals()
    {
        var player = Player();
        var sick = new GameObject("SickFish");
        // Built inactive so the spine and snot animators are set before it switches on; activation
        // must hide the snot objects.
        sick.SetActive(false);
        var fish = sick.AddComponent<SickFishController>();
        var spine = fish.m_fishSpineAnim = Make<SkeletonAnimation>("Spine", sick.transform);
        spine.animationDurations["Sneeze"] = 2f;
        fish.m_sneezeAnims = new[] { Make<Animator>("Snot1", sick.transform), Make<Animator>("Snot2", sick.transform) };
        sick.SetActive(true);
        Assert.False(fish.m_sneezeAnims[0].gameObject.activeSelf);

        sick.SendMessage("OnTriggerEnter2D", player);
        Host.RunFor(0.2f);
        // After 0.2 s the sneeze animation runs, and its voice line is the only event posted.
        Assert.Equal(("Sneeze", "DX/MiscFish/Sneeze"), (spine.AnimationName, EventManager.postedEvents.Single()));
        Host.RunFor(0.8f);
        // At 1.0 s the splat sound is the last event and the second snot is showing.
        Assert.True(EventManager.postedEvents.Last() == "SFX/Tanks/SickFishSnotSplat" && fish.m_sneezeAnims[1].gameObject.activeSelf);
        Host.RunFor(1.1f);
        // At 2.1 s, past the 2 s sneeze, another entry must leave the spine on Idle, so the sneeze
        // happens once.
        sick.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal("Idle", spine.AnimationName);

        EventManager.postedEvents.Clear();
        var bailey = new GameObject("Bailey").AddComponent<BaileyEcholocationController>();
        bailey.m_echoLocAnimator = bailey.gameObject.AddComponent<Animator>();
        (bailey.m_baileyHUD = Make<SkeletonAnimation>("BaileyHUD")).animationDurations["Sonar"] = 1f;
        (bailey.m_baileyParticles = Make<ParticleSystem>("Sonar")).playOnAwake = false;
        Host.Step();
        Assert.Equal(("DX/09-PipeMaze/BaileyTap0", "Sonar"), (EventManager.postedEvents.Single(), bailey.m_baileyHUD.AnimationName));
        Assert.True(bailey.m_echoLocAnimator.GetBool("EchoLocate") && bailey.m_baileyParticles.isPlaying);
        Host.RunFor(11.6f);
        // Through the next 11.6 s no second ping comes and the HUD returns to Idle; within 3.6 s
        // more, one does.
        Assert.Equal(("Idle", 1), (bailey.m_baileyHUD.AnimationName, EventManager.postedEvents.Count));
        Host.RunFor(3.6f);
        Assert.Equal(2, EventManager.postedEvents.Count);
    }

    // A straight current of four segments, 4 wide, with its terrain mesh and a particle prefab of two systems.
    static CurrentsController Current()
    {
        var prefab = new GameObject("CurrentParticles");
        prefab.AddComponent<ParticleSystem>();
        Make<ParticleSystem>("Streaks", prefab.transform);
        Host.RegisterResource("CurrentParticles", prefab);
        var terrain = Make<Ferr2DT_PathTerrain>("Current");
        var go = terrain.gameObject;
        go.transform.position = new Vector3(20, 0, 0);
        // Five vertices 10 apart make the four segments, spanning x = 0 to 40 in the terrain's
        // space.
        for (int i = 0; i < 5; i++) terrain.Path.pathVerts.Add(new Vector2(i * 10, 0));
        // Forty opaque white vertex colours, so a later alpha of 0 shows the fade.
        go.AddComponent<MeshFilter>().sharedMesh = new Mesh { colors = Enumerable.Repeat(Color.white, 40).ToArray() };
        var current = go.AddComponent<CurrentsController>();
        current.m_particlePrefab = prefab;
        return current;
    }

    [Fact]
    public void CurrentBuildsFromTerrainBoostsTheFishAndOpensItsExit()
    {
        Fish();
        var boosts = new List<bool>();
        DoryController.Instance.speedBoostSignal.Connect(b => boosts.Add(b));
        var current = Current();
        Host.Run(2);

        var areas = current.GetComponentsInChildren<AreaEffector2D>();
        // Masked to 1 << 8, the fish's layer set in Fish.
        Assert.All(areas, a => Assert.True(a.forceMagnitude == 1 && a.forceAngle == 0 && a.colliderMask == 1 << 8));
        var walls = areas.Select(a => a.GetComponent<Collider2D>()).ToArray();
        // The first three segments are triggers; the last is solid and closes the exit.
        Assert.Equal(new[] { true, true, true, false }, walls.Select(c => c.isTrigger));
        var particles = current.GetComponentsInChildren<ParticleSystem>();
        // Four segments times the prefab's two particle systems gives 8.
        Assert.Equal(8, particles.Length);
        // A radius of 2 is half the current's width of 4.
        Assert.All(particles, p => Assert.True(p.shape.radius == 2 && p.emission.rate.constant == 4));
        Assert.Equal(2, Posted("SFX/3DEmitters/CurrentAmbiLoop"));
        var bounce = current.transform.Find("Bounce Back").GetComponent<Collider2D>();
        Assert.False(bounce.isTrigger || bounce.GetComponent<Enemy>().m_bubbleLostOnContact > 0);

        areas[0].SendMessage("OnTriggerEnter2D", _fishCollider);
        areas[1].SendMessage("OnTriggerEnter2D", _fishCollider);
        // While the fish is inside, the exit wall and the bounce-back become triggers, and the
        // boost line plays once for two entries.
        Assert.True(_fishAnim.GetBool("SpeedBoost") && walls[3].isTrigger && bounce.isTrigger);
        Assert.Equal(1, Posted("DX/Gameplay/SpeedBoost"));
        areas[0].SendMessage("OnTriggerExit2D", _fishCollider);
        // Leaving one segment while still in the other must not end the boost.
        Assert.Equal(new[] { true }, boosts);
        areas[1].SendMessage("OnTriggerExit2D", _fishCollider);
        // Leaving the last segment ends the boost, emits false and closes the exit again.
        Assert.False(_fishAnim.GetBool("SpeedBoost") || walls[3].isTrigger);
        Assert.Equal(new[] { true, false }, boosts);
        bounce.SendMessage("OnTriggerExit2D", _fishCollider);
        Assert.False(bounce.isTrigger);
    }

    [Fact]
    public void CurrentPulsesOffAndOnAndSpeedZonesSetTheFishSpeed()
    {
        var dory = Fish();
        var current = Current();
        current.gameObject.AddComponent<AnimateCurrentOnOff>();
        var zone = new GameObject("SlowZone");
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        zone.AddComponent<AdjustPlayerSpeed>().m_speed = 2;
        Host.Step();
        var areas = current.GetComponentsInChildren<AreaEffector2D>();
        var bounce = current.transform.Find("Bounce Back").gameObject;
        areas[0].SendMessage("OnTriggerEnter2D", _fishCollider);

        // By 3.6 s the current is off: no force, colliders disabled, bounce-back hidden, and the
        // boost ended for the fish inside.
        Host.RunFor(3.6f);
        Assert.All(areas, a => Assert.True(a.forceMagnitude == 0 && !a.GetComponent<Collider2D>().enabled));
        Assert.False(bounce.activeSelf || _fishAnim.GetBool("SpeedBoost"));
        Host.RunFor(0.5f);
        // By 4.1 s vertex colour 13 has alpha 0.
        Assert.Equal(0f, current.GetComponent<MeshFilter>().mesh.colors[13].a);
        Host.RunFor(4f);
        // By 8.1 s the force, the colliders and a solid bounce-back are back.
        Assert.All(areas, a => Assert.True(a.forceMagnitude == 1 && a.GetComponent<Collider2D>().enabled));
        Assert.True(bounce.activeSelf && !bounce.GetComponent<Collider2D>().isTrigger);

        zone.SendMessage("OnTriggerStay2D", _fishCollider);
        float inside = dory.m_speed;
        zone.SendMessage("OnTriggerExit2D", _fishCollider);
        // Inside the zone the speed is the zone's 2; leaving it must give 5.5.
        Assert.Equal((2f, 5.5f), (inside, dory.m_speed));
    }
}
