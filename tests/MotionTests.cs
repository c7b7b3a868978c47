/*
 * These tests check parallax, ambient-motion, follower, facing and shadow components. Each test
 * places them in code around an orthographic main camera at (0,0,-10), steps frames through Host,
 * and compares positions, angles, scales, colours and texture offsets with values worked from
 * their fields. Put creates an object at a given x and y, optionally inactive so its fields can be
 * set before its startup runs. Near compares vectors to within 0.02 units.
 */
using System.Linq;
using Bombe;
using LANNEVAN.Animation;
using lannevan.platform2d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J37: parallax and motion components move, turn, scale, scroll or fade what they name by their fields.
public class MotionTests : GameTest
{
    /// <summary>
    /// xUnit constructs the class once per test, so each test gets its own camera.
    /// </summary>
    readonly Camera cam;

    public MotionTests()
    {
        cam = Put<Camera>("Main Camera");
        cam.orthographic = true;
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
    }

    // Inactive ones get the fields their Awake reads, then SetActive.
    static T Put<T>(string name, float x = 0, float y = 0, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.position = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Passes when the two points are under 0.02 apart; the message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.02f, expected + " != " + actual);

    [Fact]
    public void ParallaxLayersMoveAgainstTheCamera()
    {
        // The parallax layers below work with this camera component.
        cam.gameObject.AddComponent<OrthographicCamera>();
        // A strip at x -8 with end points 2 either side and a single tile child to repeat.
        var strip = Put<Parallax2D>("Far", -8);
        strip.m_startPt = new Vector2(-2, 0);
        strip.m_endPt = new Vector2(2, 0);
        Make<SpriteRenderer>("Tile", strip.transform);
        // World x of every tile in the strip, sorted ascending.
        float[] Tiles() => strip.GetComponentsInChildren<SpriteRenderer>().Select(t => t.transform.position.x).OrderBy(x => x).ToArray();
        var rocks = Put<Parallax2DBehindPath>("Rocks", 4);
        var tree = Put<Parallax2DForeground>("BigTree");
        var sky = Put<CanvasParallax>("Sky").gameObject.AddComponent<MeshRenderer>();
        var post = Put<ParallaxObject>("Post", 3);
        post.relativeSpeed = 0.5f;
        // 4-unit tiles centred on their points follow at 80% of the camera's x, jumping whole tiles
        // so that they cover the view on every frame.
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            var tiles = Tiles();
            // 8.88 is the view's half-width in world units. The tiles' outer edges must reach both
            // sides of the view on every frame.
            Assert.True(tiles[0] - 2 <= cam.transform.position.x - 8.88f && tiles.Last() + 2 >= cam.transform.position.x + 8.88f, "frame " + i);
            // The camera moves (0.5, 0.2) per frame, so after 100 frames it is at (50, 20).
            cam.transform.position += new Vector3(0.5f, 0.2f);
        }
        Host.Run(5);
        // 80% of the camera's x of 50 is 40. Modulo 4, with a 0.01 nudge, the first tile's x must
        // sit on the 4-unit grid through 40.
        Assert.Equal(0, Mathf.Repeat(Tiles()[0] - 40 + 0.01f, 4), 1);
        // Layers drift by their speed against the camera's move (a tree's is -0.1), after a start offset.
        Near(new Vector3(4 + 0.1f - 1.25f, -0.5f), rocks.transform.position);
        // The tree's speed of -0.1 times the camera's move of (50, 20) gives (-5, -2).
        Near(new Vector3(-5, -2), tree.transform.position);
        Assert.Equal(40, sky.material.mainTextureOffset.x, 2);
        // Relative speed 0.5 times the camera's x move of 50 is 25, taken off the starting x of 3.
        Assert.Equal(3 - 25, post.transform.position.x, 3);
    }

    [Fact]
    public void AmbientMotionFollowsItsFields()
    {
        var water = Put<MeshRenderer>("Water");
        water.gameObject.AddComponent<UVScroll>().scrollSpeed = 0.25f;
        var jelly = Put<MovePerlin>("Jelly");
        // The jelly stays at the origin while its sprite is not visible, then drifts once
        // SetVisible is called.
        jelly.range = jelly.speed = new Vector2(2, 2);
        var jellySprite = Make<SpriteRenderer>("Sprite", jelly.transform);
        var weed = Put<Oscillate>("Weed");
        // The weed's x is expected to swing between min 1 and max 3.
        weed.max = 3; weed.min = 1; weed.speed = 2;
        var wheel = Put<ContinuousRotation>("Wheel");
        wheel.m_eulerRotationAmount = new Vector3(0, 0, 0.5f);
        var glow = Put<SpriteRenderer>("Glow");
        var fade = glow.gameObject.AddComponent<FadeAlpha>();
        // Alpha runs between 55 and 255 on a 0 to 255 scale, so the range seen should be 200/255.
        fade.max = 255; fade.min = 55; fade.speed = 1;
        // At this screen x the fish's scale is expected to be 0.9.
        var fish = Put<ScaleByScreenPosition>("Fish", 40 / 9f);
        var ring = Put<Image>("Ring");
        ring.color = Color.clear;
        var pulse = Put<ImagePulse>("Pulse");
        pulse.m_target = ring.rectTransform;

        Host.Run(30);
        Assert.Equal(Vector3.zero, jelly.transform.localPosition);
        jellySprite.SetVisible(true);
        pulse.Pulse();
        // Each min starts above and each max below its expected range, so the first sample
        // replaces it.
        float x0 = 9, x1 = -9, a0 = 9, a1 = -9, peak = 0, drift = 0;
        for (int i = 0; i < 330; i++)
        {
            Host.Step();
            x0 = Mathf.Min(x0, weed.transform.localPosition.x); x1 = Mathf.Max(x1, weed.transform.localPosition.x);
            a0 = Mathf.Min(a0, glow.color.a); a1 = Mathf.Max(a1, glow.color.a);
            peak = Mathf.Max(peak, ring.color.a);
            drift = Mathf.Max(drift, jelly.transform.localPosition.magnitude);
        }
        // The water's texture offset ends at 0.5 with scroll speed 0.25.
        Assert.Equal(0.5f, water.sharedMaterial.GetTextureOffset("_MainTex").x, 2);
        Assert.InRange(drift, 0.1f, 4.3f);
        Assert.Equal(1f, x0, 1);
        Assert.Equal(3f, x1, 1);
        Assert.Equal(200 / 255f, a1 - a0, 2);
        // 180 equals 0.5 times 360, the 30 + 330 frames stepped.
        Assert.Equal(180f, wheel.transform.eulerAngles.z, 1);
        Assert.Equal(0.9f, fish.transform.localScale.x, 3);
        // The ring's alpha rises to 1 during the pulse and is back to 0 by the end.
        Assert.Equal((1f, 0f), (peak, ring.color.a));
    }

    [Fact]
    public void FollowersTrackTheirTargets()
    {
        var target = new GameObject("Target").transform;
        // Target starts at (40/9, 2.5, 3); the followers are checked against it before and after
        // it moves.
        target.position = new Vector3(40 / 9f, 2.5f, 3);
        var edge = Put<AttachToScreenEdge>("Arrow", active: false);
        // Inactive until its fields are set. It is parented to the camera with offset (-1,0,10)
        // and a lerp speed high enough to reach its place within the run.
        edge.m_camera = cam; edge.m_childToCamera = true; edge.m_offset = new Vector3(-1, 0, 10); edge.m_lerpSpeed = 60;
        var lerp = Put<LerpTowardsTransform>("Bubble");
        // With y following off, only x follows: at the end the object is at the target's x with y
        // 0.
        lerp.m_objectToFollow = target; lerp.m_followY = false; lerp.m_lerpSpeed = 60;
        var follow = Put<FollowTarget>("Marker", active: false);
        follow.m_currentTarget = target;
        // The buddy starts 2 right of and 1 above the target and keeps that offset without
        // lerping. Target (10,3) leads to (12,4).
        var buddy = Put<Follower2D>("Buddy", 40 / 9f + 2, 3.5f);
        buddy.m_target = target.gameObject; buddy.m_noLerp = true;
        // The UI camera is expected to copy the main camera's field of view of 40.
        var fov = Put<MatchFOV>("UICamera");
        cam.fieldOfView = 40;
        var hand = Put<RectTransform>("Hand");
        // The hand tracks the target's screen point for 0.5 s only; its first frame puts it at
        // (480,270).
        hand.gameObject.AddComponent<Script>().Run(new lannevan.Follow(target.gameObject, 0.5f, true));
        bool tracking = true, done = false;
        var pin = Put<RectTransform>("Pin");
        // The pin tracks until the callback returns false; then the sequence calls the function
        // that sets done.
        pin.gameObject.AddComponent<Script>().Run(new Sequence(new lannevan.Follow(target.gameObject, () => tracking, true), new CallFunction(() => done = true)));
        var a = Put<CameraPath>("PathA");
        var b = Put<CameraPath>("PathB");
        // Path A runs from the origin to (100,0) and continues into B, which runs from (100,0) up
        // to (100,50).
        a.AddPoint(Vector3.zero); a.AddPoint(new Vector3(100, 0)); a.nextPath = b;
        b.AddPoint(new Vector3(100, 0)); b.AddPoint(new Vector3(100, 50));
        var playB = b.gameObject.AddComponent<CameraPathAnimator>();
        a.gameObject.AddComponent<CameraPathAnimator>().animationObject = playB.animationObject = new GameObject("PathCameraTarget").transform;
        var trailer = Put<FollowPathAtOffset>("Trailer", active: false);
        trailer.m_cameraPathAnimator = a.GetComponent<CameraPathAnimator>(); trailer.m_offsetDistance = 2; trailer.m_positionLerpSpeed = 60;
        foreach (var c in new Component[] { edge, follow, trailer }) c.gameObject.SetActive(true);

        Host.Step();
        Near(target.position, follow.transform.position);
        Near(new Vector3(480, 270), hand.localPosition);
        // 1 unit into path B, the trailer keeps 2 units behind, back on path A.
        playB.Play(); playB.Pause(); playB.Seek(0.02f);
        // Seek 0.02 of B's 50-unit length is 1. Stepping back the trailer's 2 units passes B's
        // start and lands 1 unit back on A, at (99,0).
        cam.transform.position = new Vector3(20, 5, -10);
        target.position = new Vector3(10, 3, 3);
        Host.RunFor(1);
        Near(new Vector3(19 + 80 / 9f, 5), edge.transform.position);
        Near(new Vector3(10, 0, 3), lerp.transform.position);
        Near(new Vector3(12, 4), buddy.transform.position);
        Assert.Equal(40, fov.GetComponent<Camera>().fieldOfView);
        Near(new Vector3(99, 0), trailer.transform.position);
        // The hand tracks the target's screen point for half a second only.
        target.position += Vector3.up;
        Host.Step();
        // The 108 gap in y between the hand and the pin is the target's one-unit rise, which only
        // the pin followed.
        Near(new Vector3(-1080, -216), hand.localPosition);
        // One with a stop callback tracks until the callback says stop, then ends.
        Near(new Vector3(-1080, -108), pin.localPosition);
        Assert.False(done);
        tracking = false;
        Host.Step();
        Assert.True(done);
    }

    [Fact]
    public void FacingTiltAndShadows()
    {
        // Ground centred at y -2 with height 1, so its top is at y -1.5.
        Put<BoxCollider2D>("Ground", 0, -2).size = new Vector2(20, 1);
        var shadow = new GameObject("Shadow");
        shadow.AddComponent<SpriteRenderer>();
        // The shadow prefab is registered as resource "Shadow". Activating the caster creates
        // "Crab_Shadow", which is found by name.
        Host.RegisterResource("Shadow", shadow);
        // Inactive so the shadow field is set before activation.
        var crab = Put<CastShadow>("Crab", 0, 0.5f, false);
        crab.shadow = shadow;
        crab.gameObject.SetActive(true);
        var shade = GameObject.Find("Crab_Shadow").GetComponent<SpriteRenderer>();
        var fish = Put<FaceMovementDirection2D>("Fish");
        var rig = Put<DoryCameraController>("CameraRig");
        rig.enabled = false;
        // The rig is disabled so this move direction, down and to the right, stays as set.
        rig.m_moveDirection = new Vector3(1, -1).normalized;
        Put<FaceDoryCameraDirection>("Hat").m_lerpSpeed = 60;
        Put<LookAtTarget>("Eye").m_target = new GameObject("Food").transform;
        GameObject.Find("Food").transform.position = new Vector3(10, 0);
        var arm = Put<HankTentacle>("Tentacle");
        arm.m_tentacleTransform = arm.transform;
        arm.m_tentacleRightDestinationTransform = Put<Transform>("Right", 5, 2);
        arm.m_tentacleLeftTransform = Put<Transform>("Left");
        arm.m_tentacleLeftDestinationTransform = Put<Transform>("LeftTarget");

        // The shadow sits on the ground below, shrinking and fading with height.
        shade.SetVisible(true);
        Host.Step();
        Near(new Vector3(0, -1.5f), shade.transform.position);
        // With the crab 2 above the ground top, the shadow's alpha is 0.6. Raised to 4 above, its
        // scale drops to 0.2.
        Assert.Equal(0.6f, shade.color.a, 3);
        crab.transform.position = new Vector3(0, 2.5f);
        fish.transform.position = new Vector3(1, 0);
        Host.Step();
        Assert.Equal(0.2f, shade.transform.localScale.x, 3);
        // The shadow hides with its caster and goes with it.
        crab.enabled = false;
        // Disabling or enabling the caster hides or shows its shadow.
        Assert.False(shade.gameObject.activeSelf);
        crab.enabled = true;
        Assert.True(shade.gameObject.activeSelf);
        Object.Destroy(crab.gameObject);
        // Moving right to x 1 flips the fish's x scale to -1. Returning to the origin restores 1.
        Assert.Equal(-1, fish.transform.localScale.x);
        fish.transform.position = Vector3.zero;
        Host.RunFor(1);
        Assert.Equal(1, fish.transform.localScale.x);
        // Destroying the caster also destroys its shadow.
        Assert.True(shade == null);
        // The hat tilts to -20 degrees for the down-right move direction; the eye faces the food
        // at (10,0).
        Assert.Equal(-20f, Mathf.DeltaAngle(0, GameObject.Find("Hat").transform.localEulerAngles.z), 1);
        Near(Vector3.right, GameObject.Find("Eye").transform.forward);
        // The tentacle reaches its right destination at (5,2).
        Near(new Vector3(5, 2), arm.transform.position);
        Assert.Equal(-15, arm.m_tentacleLeftTransform.position.x, 3);
        Assert.InRange(arm.m_tentacleLeftTransform.position.y, 1, 2);
    }
}
