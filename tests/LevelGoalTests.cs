/*
 * Plays goal-driven level scenes through the test host. Level<T> builds Dory, the camera rig and
 * HUD, a GameManager root holding level manager T, and the intro cutscene. It then plays the intro
 * with Boot and Cake picked, until the player has control. Collection tests pick up items built by
 * Items through Touch, which sends trigger messages straight to the object. Follower tests build a
 * path and a screen-edge follower with Scroll, then push the follower with Hit, currents, prop
 * moments and deaths. The fields dory, cam and outro are set by Level<T>, so it must run before
 * any helper that reads them.
 */
using System;
using Fabric;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// J26, J27: collection levels and follower levels.
public class LevelGoalTests : GameTest
{
    /// <summary>
    /// The player of the current scene, set by Level&lt;T&gt;; Touch retags it for a moment and Hit
    /// collides enemies with it.
    /// </summary>
    DoryController dory;
    /// <summary>
    /// Camera.main after the rig is built; the follower is bound to it and viewport checks read it.
    /// </summary>
    Camera cam;
    /// <summary>
    /// The level's prop outro object; tests read its active state to see when the level has ended.
    /// </summary>
    GameObject outro;

    // A level scene built as FishTests builds one, with level manager T; scene() adds the level's own
    // parts while the GameManager object is inactive. Played through its intro until the player has control.
    T Level<T>(Action<GameObject, T> scene) where T : LevelManager
    {
        var fish = new GameObject("Dory") { tag = "Player" };
        var pivot = new GameObject("DoryYAxisPivot").transform;
        pivot.SetParent(fish.transform, false);
        // The "Scared" layer is added so that the squid test can read its weight.
        Make<Animator>("DoryAnimator", pivot).AddLayer("Scared");
        new GameObject("DoryCameraTarget").transform.SetParent(fish.transform, false);
        fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<CircleCollider2D>();
        dory = fish.AddComponent<DoryController>();
        // This is the name that Posted counts when a test checks for a death.
        dory.m_doryDiedFabricEvent = "SFX/Dory/Died";
        dory.m_bubblesLostParticles = Make<ParticleSystem>("BubblesLost", fish.transform);
        fish.AddComponent<DoryLipSyncController>();
        Make<AudioManager>("AudioManager");

        MakeCameraRigAndHud();
        cam = Camera.main;

        var root = new GameObject("Root");
        root.SetActive(false);
        var game = root.AddComponent<GameManager>();
        game.m_applicableProps = new[] { PropManager.PropType.AirHorn, PropManager.PropType.Boot, PropManager.PropType.Cake };
        var level = root.AddComponent<T>();
        scene(root, level);
        root.AddComponent<ScoreManager>();
        // An empty idle voice list, so the level has no idle lines to choose from.
        level.m_idleVOEvent = new string[0];
        level.m_dorySpawnLocation = new GameObject("DorySpawnLocation");
        outro = new GameObject("PropOutro");
        outro.AddComponent<PropOutroCutscene>().m_propContainer = new GameObject("PropContainer").transform;
        new GameObject("Cameras").transform.SetParent(outro.transform, false);
        var bubbles = new GameObject("BubbleTransition");
        // The bubble transition is built inactive under the outro.
        bubbles.SetActive(false);
        bubbles.transform.SetParent(outro.transform, false);
        bubbles.AddComponent<BubbleTransition>();
        level.m_propOutroCutscene = outro;
        root.SetActive(true);

        var cutscene = MakeIntroCutscene(game);
        level.m_introCutscene = cutscene.gameObject;

        // Gives the scene a few host runs before props are picked. Cake is picked last, and the
        // collection test later finds a Cake prefab clone in the outro's prop container.
        Host.Run(3);
        cutscene.PropSelected(PropManager.PropType.Boot);
        cutscene.PropSelected(PropManager.PropType.Cake);
        cutscene.IntroComplete();
        // Three seconds after IntroComplete, the tests expect the player to have control
        // ("IsUserControlled" true).
        Host.RunFor(3);
        return level;
    }

    /// <summary>
    /// Counts exact matches only, so a name posted twice counts 2. Tests that need a per-touch
    /// count clear the list first.
    /// </summary>
    static int Posted(string name) => EventManager.postedEvents.FindAll(e => e == name).Count;

    void Touch(GameObject go, string tag = "Player")
    {
        // The tag is swapped only for the duration of the message, so a trigger with tag filters
        // sees the chosen tag, and it is reset to "Player" for everything after.
        dory.tag = tag;
        go.SendMessage("OnTriggerEnter2D", dory.GetComponent<Collider2D>());
        dory.tag = "Player";
    }

    /// <summary>
    /// A trigger that only reacts to objects tagged "Player", used for items and prop moments.
    /// </summary>
    static GameObject Trigger(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<OnCollisionEnter2DEmitSignal>().m_validTags = new[] { "Player" };
        return go;
    }

    // The collection parts of a level: n items (the first a Spine crab, the rest with an Animator) and a HUD.
    static CollectionManager Items(GameObject root, int n)
    {
        var items = root.AddComponent<CollectionManager>();
        var hud = items.m_collectionHUD = Make<CollectionHUD>("CollectionHUD");
        // The HUD starts inactive; the first test expects the intro to have turned it on.
        hud.gameObject.SetActive(false);
        items.m_collectibleItems = new GameObject[n];
        hud.m_disabledSprites = new GameObject[n];
        hud.m_collectedSprites = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            items.m_collectibleItems[i] = Trigger("Item" + i);
            // Item 0 gets only a SkeletonAnimation, so the "Collected" check later skips it. The
            // other items get an Animator child, which GetComponentInChildren finds.
            if (i == 0) items.m_collectibleItems[i].AddComponent<SkeletonAnimation>();
            else Make<Animator>("Anim", items.m_collectibleItems[i].transform);
            hud.m_disabledSprites[i] = Make<Image>("Off" + i, hud.transform).gameObject;
            hud.m_collectedSprites[i] = Make<Image>("On" + i, hud.transform).gameObject;
        }
        return items;
    }

    [Fact]
    public void ItemsFillTheHudSpeakOpenTheirZoneAndTheLastEndsTheLevel()
    {
        CollectionManager items = null;
        ZoneUnlockSystem zone = null;
        var level = Level<LevelManager_4>((root, _) =>
        {
            items = Items(root, 6);
            zone = Make<ZoneUnlockSystem>("Zone");
            new GameObject("ZoneBlockedSetup").transform.SetParent(zone.transform, false);
            var open = new GameObject("ZoneOpenSetup");
            open.transform.SetParent(zone.transform, false);
            open.SetActive(false);
            // The zone holds items 2 and 3. In the pick order below, those are taken at k = 2
            // (item 3) and k = 3 (item 2), so the zone opens on the fourth pickup.
            zone.m_collectiblesWithinZone = new[] { items.m_collectibleItems[2], items.m_collectibleItems[3] };
            zone.m_bubbleSpawnTrails = new SpawnBubbleTrail[2];
            for (int t = 0; t < 2; t++)
            {
                var trail = zone.m_bubbleSpawnTrails[t] = Make<SpawnBubbleTrail>("Trail" + t);
                trail.m_bubbleTrail = new Animator[2];
                for (int b = 0; b < 2; b++)
                {
                    var bubble = new GameObject("Bubble");
                    bubble.SetActive(false);
                    trail.m_bubbleTrail[b] = bubble.AddComponent<Animator>();
                    bubble.AddComponent<Bubble>();
                }
            }
        });
        var hud = items.m_collectionHUD;
        Assert.True(hud.gameObject.activeSelf);
        Assert.False(hud.m_collectedSprites[0].activeSelf);
        Assert.True(dory.animator.GetBool("IsUserControlled"));
        int ended = 0;
        items.lastItemFoundSignal.Connect(() => ended++);

        // Voice lines go by pickup count, not item index: first, three middles, penultimate,
        // final.
        string[] lines = { "DX/Collect/First", "DX/Collect/Middle", "DX/Collect/Middle", "DX/Collect/Middle", "DX/Collect/Penultimate", "DX/Collect/Final" };
        int[] order = { 0, 1, 3, 2, 4, 5 };
        for (int k = 0; k < 6; k++)
        {
            int i = order[k];
            // Before each touch, the open setup must be shown only after the fourth pickup, so
            // false for k 0..3 and true for k 4 and 5.
            Assert.Equal(k > 3, zone.transform.Find("ZoneOpenSetup").gameObject.activeSelf);
            // Cleared so that each pickup is checked for its own voice line and exactly one
            // FishFound sound.
            EventManager.postedEvents.Clear();
            Touch(items.m_collectibleItems[i]);
            Assert.False(hud.m_disabledSprites[i].activeSelf);
            Assert.True(hud.m_collectedSprites[i].activeSelf);
            Assert.Contains(EventManager.postedEvents, e => e.StartsWith(lines[k]));
            Assert.Equal(1, Posted("SFX/UI/FishFound"));
            if (i > 0) Assert.True(items.m_collectibleItems[i].GetComponentInChildren<Animator>().GetBool("Collected"));
            // The last-item signal fires only on the sixth pickup.
            Assert.Equal(k == 5 ? 1 : 0, ended);
            if (k == 3)
            {
                // The zone's second item opens the zone and spawns the trail of the item that opened it.
                Assert.True(zone.transform.Find("ZoneOpenSetup").gameObject.activeSelf);
                // One frame later the blocked setup is gone from the zone.
                Host.Step();
                Assert.Null(zone.transform.Find("ZoneBlockedSetup"));
                var bubbles = zone.m_bubbleSpawnTrails[0].m_bubbleTrail;
                Assert.False(bubbles[0].gameObject.activeSelf);
                // The trail's bubbles are still hidden right after opening and both show within
                // 0.6 seconds.
                Host.RunFor(0.6f);
                Assert.True(bubbles[0].gameObject.activeSelf && bubbles[1].gameObject.activeSelf);
                Assert.Equal("BubbleAnimateIn", bubbles[1].GetCurrentStateName());
                Assert.False(zone.m_bubbleSpawnTrails[1].m_bubbleTrail[0].gameObject.activeSelf);
            }
        }
        // After the last item, the crab (item 0) is destroyed one frame later. The outro appears
        // only after about a second, with the Cake clone, no player control and the HUD hidden.
        Host.Step();
        Assert.True(items.m_collectibleItems[0] == null); // the crab swam away
        Assert.False(outro.activeSelf);
        Host.RunFor(1.1f);
        Assert.True(outro.activeSelf);
        Assert.True(outro.transform.Find("Cameras").gameObject.activeSelf);
        Assert.Equal("CakePropPrefab(Clone)", outro.GetComponent<PropOutroCutscene>().m_propContainer.GetChild(0).name);
        Assert.False(dory.animator.GetBool("IsUserControlled"));
        Assert.False(hud.gameObject.activeSelf);
    }

    [Fact]
    public void AnItemCountsOnceAndOnlyForThePlayerAndLevel2EndsAtOnceLeavingTheLastSlotToTheOutro()
    {
        CollectionManager items = null;
        Level<LevelManager_2>((root, _) =>
        {
            items = Items(root, 3);
            // Only 2 of 3 items are needed, and the last slot is not filled on completion.
            items.m_numItemsNeeded = 2;
            items.m_lastItemClearsHUD = false;
        });
        var hud = items.m_collectionHUD;
        // A touch by a non-Player tag is ignored. Touching item 1 twice counts it once, with a
        // single FishFound sound.
        Touch(items.m_collectibleItems[1], "Environment");
        Assert.False(hud.m_collectedSprites[1].activeSelf);
        Touch(items.m_collectibleItems[1]);
        Touch(items.m_collectibleItems[1]);
        Assert.True(hud.m_collectedSprites[1].activeSelf);
        Assert.Equal(1, Posted("SFX/UI/FishFound"));
        Assert.False(outro.activeSelf);

        // The second distinct item meets the goal, so the outro starts at once while slot 2 stays
        // empty. SilentLastItemWasFound fills it later, and the HUD hides about a second after
        // that.
        Touch(items.m_collectibleItems[2]);
        Assert.True(outro.activeSelf);
        Assert.False(dory.animator.GetBool("IsUserControlled"));
        Assert.False(hud.m_collectedSprites[2].activeSelf);
        Host.RunFor(1.1f);
        Assert.True(hud.gameObject.activeSelf);
        items.SilentLastItemWasFound();
        Assert.True(hud.m_collectedSprites[2].activeSelf);
        Host.RunFor(1.1f);
        Assert.False(hud.gameObject.activeSelf);
    }

    void Hit()
    {
        var enemy = new GameObject("Eel").AddComponent<Enemy>();
        // One host step lets the new enemy set up before Dory collides with it. The enemy is then
        // destroyed so hits don't pile up enemies.
        Host.Step();
        enemy.SendMessage("OnCollisionEnter2D", new Collision2D(dory.gameObject));
        UnityEngine.Object.Destroy(enemy.gameObject);
    }

    [Fact]
    public void FollowerDriftsCloserHitsBringItNearBoostsAndPropMomentsSendItBackAndAtTheLimitItEscapes()
    {
        var level = Level<LevelManager_3>((root, l) =>
        {
            l.m_mrRay = Scroll(root, out l.m_midGamePropMoment);
            l.m_mrRayContinualXAdjustment = 0.5f;
            l.m_minRayX = -4;
            l.m_maxRayX = 18;
            l.m_moveRayForward = 1.5f;
        });
        var ray = level.m_mrRay;
        var moment = level.m_midGamePropMoment;
        Assert.True(ray.enabled);
        Assert.True(dory.animator.GetBool("IsUserControlled"));
        Assert.True(Vector3.Distance(ray.GetTargetPosition(), ray.transform.localPosition) < 1);

        float x = ray.m_offset.x;
        Host.RunFor(2);
        // The follower drifts at m_mrRayContinualXAdjustment = 0.5 per second, so 2 seconds add 1.
        Assert.Equal(x + 1, ray.m_offset.x, 1);
        x = ray.m_offset.x;
        Hit();
        // A hit adds m_moveRayForward = 1.5. The expected value also holds 0.5 / 60 of drift, one
        // 1/60-second host step of 0.5 per second, from the step in Hit.
        Assert.Equal(x + 1.5f + 0.5f / 60, ray.m_offset.x, 3);
        dory.OnCurrentEnterExit(true);
        // Entering a current snaps the offset to m_minRayX = -4. One second after leaving it, the
        // drift gives -4 + 0.5 = -3.5.
        Assert.Equal(-4, ray.m_offset.x);
        dory.OnCurrentEnterExit(false);
        Host.RunFor(1);
        Assert.Equal(-3.5f, ray.m_offset.x, 1);

        float lx = ray.transform.localPosition.x;
        // Touching the prop moment disables the follower, and it moves 50 units right in local x
        // within about 3 seconds. After PropMomentComplete, it comes back to within 0.5 of where
        // it was and is re-enabled.
        Touch(moment.gameObject);
        Assert.False(ray.enabled);
        Host.RunFor(3.1f);
        Assert.Equal(lx + 50, ray.transform.localPosition.x, 1);
        moment.SendMessage("PropMomentComplete");
        Host.RunFor(3.1f);
        Assert.InRange(ray.transform.localPosition.x, lx - 0.5f, lx + 0.5f);
        Assert.True(ray.enabled);

        while (ray.m_offset.x < 18) Hit();
        Host.Step();
        Assert.Equal(54, ray.m_offset.x);
        Host.RunFor(2);
        Assert.Equal(54, ray.m_offset.x);
        Assert.True(ray.transform.position.x > cam.ViewportToWorldPoint(new Vector3(1, 0.5f)).x);
        // After a death, the offset is back near 0 within 4.2 seconds.
        dory.DoryDied();
        Host.RunFor(4.2f);
        Assert.InRange(ray.m_offset.x, 0, 0.1f);
    }

    [Fact]
    public void SquidAppearsOnceTheFishSwimsPastAndCatchingItIsADeath()
    {
        GameObject past = null;
        var level = Level<LevelManager_5>((root, l) =>
        {
            l.m_squid = Scroll(root, out l.m_midGamePropMoment);
            var box = l.m_squid.transform.parent.gameObject;
            l.m_squidContainerAni = box.AddComponent<Animator>();
            box.AddComponent<FaceDoryCameraDirection>();
            past = new GameObject("SquidTrigger");
            past.AddComponent<BoxCollider2D>().isTrigger = true;
            var call = past.AddComponent<OnCollisionEnter2DCallFunction>();
            call.m_validTags = new[] { "Player" };
            call.m_targetFunctions = new UnityEvent();
            call.m_targetFunctions.AddListener(l.DorySwamPastSquid);
        });
        var squid = level.m_squid;
        var box = level.m_squidContainerAni;
        var moment = level.m_midGamePropMoment;
        Assert.False(squid.gameObject.activeSelf);
        // Holds the mouse 400 pixels right of Dory on screen, to steer her forward for two runs.
        // The squid's container is then expected to show its eyes.
        Input.SetMouse(cam.WorldToScreenPoint(dory.transform.position) + new Vector3(400, 0), true);
        Host.Run(2);
        Input.SetMouse(Vector3.zero, false);
        Assert.True(box.GetBool("EyesReveal"));
        Host.RunFor(3);
        Assert.Equal(0, squid.m_offset.x);

        // Swimming past the squid trigger makes it emerge, plays its voice once and puts Dory's
        // "Scared" layer at full weight. The squid is hidden for about 5 seconds, then reappears.
        Touch(past);
        Assert.True(box.GetBool("Emerge"));
        Assert.Equal(1, Posted("SFX/Squid/Vocalizations"));
        Assert.Equal(1, dory.animator.GetLayerWeight(dory.animator.GetLayerIndex("Scared")));
        Host.RunFor(4.9f);
        Assert.False(squid.gameObject.activeSelf);
        Host.RunFor(1);
        Assert.True(squid.gameObject.activeSelf);
        // One second of drift at 0.3 a second gives an offset between 0.1 and 0.3.
        Assert.InRange(squid.m_offset.x, 0.1f, 0.3f); // drifting at 0.3 a second

        // A prop moment pins the offset at -4 until PropMomentComplete. One second after that,
        // drift gives -4 + 0.3 = -3.7.
        Touch(moment.gameObject);
        Assert.Equal(-4, squid.m_offset.x);
        Host.RunFor(1);
        Assert.Equal(-4, squid.m_offset.x);
        moment.SendMessage("PropMomentComplete");
        Host.RunFor(1);
        Assert.Equal(-3.7f, squid.m_offset.x, 1);

        while (squid.m_offset.x < 18) Hit();
        Assert.Equal(0, Posted("SFX/Dory/Died"));
        Host.Step();
        Assert.Equal(1, Posted("SFX/Dory/Died"));
        Assert.True(GameObject.Find("RewindCamera") != null);
        Assert.False(squid.gameObject.activeSelf);
        Assert.Equal(-4, squid.m_offset.x);
        Host.RunFor(4.2f);
        Assert.InRange(squid.m_offset.x, 0, 0.1f);
        Host.RunFor(5);
        Assert.True(squid.gameObject.activeSelf);
        Assert.Equal(1, Posted("SFX/Dory/Died"));
    }

    [Fact]
    public void FallingOffTheEdgeMakesBaileyEscapeUntilRecoveryAndTheOutroSendsHimAway()
    {
        var level = Level<LevelManager_13>((root, l) =>
        {
            l.m_bailey = Scroll(root, out l.m_midGamePropMoment);
            l.m_baileyContinualXAdjustment = 0.5f;
            l.m_minBaileyX = -4;
            l.m_maxBaileyX = 18;
        });
        var bailey = level.m_bailey;
        // Leaving a collider tagged "ScreenBoundary" counts as a death.
        var edge = new GameObject("Bottom") { tag = "ScreenBoundary" }.AddComponent<BoxCollider2D>();
        dory.SendMessage("OnTriggerExit2D", edge);
        Assert.Equal(1, Posted("SFX/Dory/Died"));
        // The death sends Bailey to offset 54. He holds there through 3.9 seconds and is back near
        // 0 by 4.2 seconds.
        Assert.Equal(54, bailey.m_offset.x);
        Host.RunFor(3.9f);
        Assert.Equal(54, bailey.m_offset.x);
        Host.RunFor(0.3f);
        Assert.InRange(bailey.m_offset.x, 0, 0.1f);

        float lx = bailey.transform.localPosition.x;
        // The outro disables Bailey, takes away player control and moves him 50 units right in
        // about 3 seconds.
        level.PlayPropOutro();
        Assert.False(bailey.enabled);
        Assert.False(dory.animator.GetBool("IsUserControlled"));
        Host.RunFor(3.1f);
        Assert.Equal(lx + 50, bailey.transform.localPosition.x, 1);
    }

    // The scrolling parts of a follower level; the follower waits at the left screen edge under its container.
    AttachToScreenEdge Scroll(GameObject root, out PropMoment moment)
    {
        // The camera path runs flat from (2, 1) to (302, 1) and moves this target.
        var target = new GameObject("PathCameraTarget").transform;
        var path = Make<CameraPathAnimator>("Path1", new GameObject("CameraPaths").transform);
        path.animationObject = target;
        path.GetComponent<CameraPath>().AddPoint(new Vector3(2, 1));
        path.GetComponent<CameraPath>().AddPoint(new Vector3(302, 1));
        // Uses GetComponent, not AddComponent, so root must already carry a ScrollingCameraManager
        // when scene() runs.
        var scroller = root.GetComponent<ScrollingCameraManager>();
        scroller.m_initialCameraPath = path;
        // The rewind camera prefab's object is named "RewindCamera"; the squid test looks for an
        // object by that name after a death.
        scroller.m_rewindCameraPrefab = new GameObject("RewindCamera");
        Make<Animator>("Rewind", scroller.m_rewindCameraPrefab.transform);
        moment = Trigger("PropMoment1").AddComponent<PropMoment>();
        var container = new GameObject("FollowerContainer");
        // The container stays inactive while the follower gets its camera and viewport. Activating
        // it afterwards starts the follower with both set.
        container.SetActive(false);
        var follower = Make<AttachToScreenEdge>("Follower", container.transform);
        follower.m_camera = cam;
        // The left screen edge at mid height, in viewport coordinates.
        follower.m_viewportDefault = new Vector2(0, 0.5f);
        container.SetActive(true);
        return follower;
    }
}
