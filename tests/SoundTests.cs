/*
 * Registers fake clips as resources, builds sound players and Fabric posters, then advances
 * simulated time and checks which AudioSources are playing, completion and pause flags, signal
 * counts, posted Fabric events and logged warnings. Clips and Playing are shared by the three
 * tests.
 */
using System.Linq;
using com.bravavel.util;
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J39: sound players: channels and priorities, the clip queue, music and pause, Fabric posters.
public class SoundTests : GameTest
{
    /// <summary>
    /// The clip is named by the last path segment, so "Sounds/Bubbles/b1" becomes "b1", and it is
    /// given the stated length.
    /// </summary>
    static void Clips(float seconds, params string[] paths) { foreach (var p in paths) Host.RegisterResource(p, new AudioClip(p.Split('/').Last(), seconds)); }

    /// <summary>
    /// Child AudioSources are searched as well, and the result is true only when one of them is
    /// playing a clip with that name.
    /// </summary>
    static bool Playing(Component c, string clip) => c.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    [Fact]
    public void SoundManagerPlaysByChannelPriorityGroupAndPause()
    {
        Clips(2, "Sounds/Alarm");
        Clips(0.5f, "Sounds/Chime", "Sounds/Bubbles/b1", "Sounds/Bubbles/b2", "Sounds/Bubbles/b3");
        var snd = Make<SndMan>("Sound");
        snd.CreateChannel("voice", 1, true, true);
        snd.CreateChannel("sfx", 4, false);
        // The alarm gets priority 5, so the chime, left at its default, cannot displace it.
        snd.LoadSound("Sounds/Alarm", "alarm").SetPriority(5);
        snd.LoadSound("Sounds/Chime", "chime");
        snd.LoadRandomGroup("Sounds/Bubbles", "bubbles", 0, "sfx");
        // Nothing is registered under "Sounds/None", so this group stays empty.
        snd.LoadRandomGroup("Sounds/None", "empty", 0);

        // A lower priority does not cut in on a one-voice channel; the game pause holds a playback.
        var alarm = snd.Play("alarm");
        // The chime comes back already complete and never sounds while the alarm holds the voice
        // channel.
        Assert.True(snd.Play("chime").complete._ && !Playing(snd, "Chime"));
        GlobalSettings.isPaused._ = true;
        // Three paused seconds outlast the 2 s alarm, yet it is not complete, so the pause stops
        // its clock.
        Host.RunFor(3);
        Assert.True(alarm.paused._ && !alarm.complete._ && !Playing(snd, "Alarm"));
        GlobalSettings.isPaused._ = false;
        Host.RunFor(1);
        Assert.True(Playing(snd, "Alarm"));
        // 1 s + 1.1 s of unpaused play passes the alarm's 2 s, so it finishes only now.
        Host.RunFor(1.1f);
        Assert.True(alarm.complete._ && !Playing(snd, "Alarm"));
        Assert.False(snd.Play("chime").complete._);
        // A random group does not repeat a sound back to back; a many-voice channel plays them at once.
        var picks = Enumerable.Range(0, 12).Select(i => snd.PlayRandom("bubbles").sound).ToList();
        // Zip pairs each pick with the one before it, and NotSame compares references.
        Assert.All(picks.Skip(1).Zip(picks), p => Assert.NotSame(p.First, p.Second));
        // 13 is the twelve bubble picks plus the chime started just before them, all within their
        // 0.5 s.
        Assert.Equal(13, snd.GetComponents<AudioSource>().Count(s => s.isPlaying));
        // An empty group or an unknown id warns and plays nothing.
        Assert.Null(snd.GetRandomFromGroup("empty"));
        Assert.True(snd.Play("nope").complete._ && snd.PlayRandom("nope").complete._);
        // The exact list also proves that nothing else was logged during the test.
        Assert.Equal(new[] { "Warning: No sounds in group !!!", "Warning: Missing SndMan sound id: nope", "Warning: Attempting to get sound ID not registered: nope" }, Debug.Logs);
    }

    [Fact]
    public void SoundFxQueueOneShotsAndMusic()
    {
        // The localizable load of "Audio/Hi" is only satisfied by the "US/"-prefixed path
        // registered here.
        Clips(1, "Audio/Hello", "US/Audio/Hi");
        var fx = Make<SoundFXPlayer>("SFX");
        int clipDone = 0, queueDone = 0, overridden = 0;
        fx.AudioClipCompleteSignal.Connect(() => clipDone++);
        fx.AudioQueueCompleteSignal.Connect(() => queueDone++);
        fx.AudioQueueOverridenSignal.Connect(() => overridden++);
        var music = Make<BackgroundMusic>("Music");
        music.m_backgroundMusicSource = music.gameObject.AddComponent<AudioSource>();
        music.m_backgroundMusicSource.clip = new AudioClip("Theme", 60);
        // One step lets the players and the music start before clips are loaded.
        Host.Step();
        fx.LoadAudioClip("hello", "Audio/Hello");
        fx.LoadAudioClipLocalizable("hi", "Audio/Hi");

        // While busy, a queued clip waits, an unqueued one is dropped, an override clears the queue.
        fx.PlaySoundFX("hello", false);
        fx.PlaySoundFX("hi", true);
        fx.PlaySoundFX("hello", false);
        // Hello runs for 1 s, then the queued Hi starts; the second unqueued Hello was dropped.
        Host.RunFor(1.1f);
        Assert.True(Playing(fx.m_audioSource, "Hi"));
        Host.RunFor(1.1f);
        // Two clips ended: Hello and Hi. The queue emptied once.
        Assert.Equal((2, 1), (clipDone, queueDone));
        fx.PlaySoundFX("hello", false);
        fx.PlaySoundFX("hi", true);
        fx.PlaySoundFX("hi", false, 1, true);
        Host.RunFor(2.2f);
        // Across these three calls only one more clip-complete signal arrives, along with one
        // queue completion and one override.
        Assert.Equal((3, 2, 1), (clipDone, queueDone, overridden));
        // Of eleven one-shots fired together, the eleventh returns null while ten are live.
        Assert.Equal(10, Enumerable.Range(0, 11).Count(i => fx.PlaySoundFXOneShot("hello") != null));

        Assert.True(Playing(music, "Theme"));
        GlobalSettings.isPaused._ = true;
        // Pausing silences the music at once, with no frame step needed.
        Assert.False(Playing(music, "Theme"));
        GlobalSettings.isPaused._ = false;
        Assert.True(Playing(music, "Theme"));
        music.SetBackgroundMusicClip(new AudioClip("Boss", 30));
        // Setting a new clip starts it playing immediately.
        Assert.True(Playing(music, "Boss"));
    }

    [Fact]
    public void FabricPostersPostWhatTheyName()
    {
        var button = Make<Button>("PlayButton");
        // On a UI button, ButtonSFX posts on pointer click; on the clam it posts on OnMouseDown
        // through the collider's ClickListener.
        button.gameObject.AddComponent<ButtonSFX>().m_fabricEvent = "SFX/UI/Click";
        var clam = Make<BoxCollider>("Clam").gameObject;
        clam.AddComponent<ClickListener>();
        clam.AddComponent<ButtonSFX>().m_fabricEvent = "SFX/Clam";
        var fish = Make<Animator>("Fish");
        // The looping 1 s Swim state, run for 2.5 s, posts "SFX/Swim" on entry and at each of two
        // loops, three in all.
        fish.DefineState("Swim", length: 1, loop: true);
        var swim = fish.AddBehaviour<PlayFabricOnAnimStart>("Swim");
        swim.m_fabricEvents = new[] { "SFX/Swim" };
        var current = new GameObject("CurrentSFX", typeof(PlayFabricOnObject));
        current.GetComponent<PlayFabricOnObject>().m_fabricEvent = "SFX/Current";
        // An infinite length keeps "SFX/Current" active until something stops it.
        EventManager.SetEventLength("SFX/Current", float.PositiveInfinity);
        var rigs = new[] { Make<ForceSingleFabricInstance>("FabricRig"), Make<ForceSingleFabricInstance>("FabricRig") };
        var gate = Make<BoxCollider2D>("Gate").gameObject;
        gate.AddComponent<OnCollisionEnter2DPlayFabric>().m_fabricEventNames = new[] { "SFX/Gate" };
        var hush = gate.AddComponent<OnCollisionEnter2DStopFabric>();
        hush.m_fabricEventNames = new[] { "SFX/Current" };
        // Only a Player-tagged collider stops the current, but both collisions post "SFX/Gate".
        hush.m_validTags = new[] { "Player" };
        Host.Step();

        ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        clam.SendMessage("OnMouseDown");
        fish.EnterState("Swim");
        Host.RunFor(2.5f);
        Assert.True(EventManager.Instance.IsEventActive("SFX/Current", current));
        gate.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Rock")));
        Assert.True(EventManager.Instance.IsEventActive("SFX/Current"));
        gate.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Dory") { tag = "Player" }));
        Assert.False(EventManager.Instance.IsEventActive("SFX/Current"));
        // "SFX/Current" comes first because it was posted during the setup step, before any input.
        Assert.Equal(new[] { "SFX/Current", "SFX/UI/Click", "SFX/Clam", "SFX/Swim", "SFX/Swim", "SFX/Swim", "SFX/Gate", "SFX/Gate" }, EventManager.postedEvents);

        SceneManager.LoadScene("LevelSelectScene");
        Host.Step();
        // After the scene load the first rig survives and the second is destroyed.
        Assert.True(rigs[0] != null && rigs[1] == null);
    }
}
