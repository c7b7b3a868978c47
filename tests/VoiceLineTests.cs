/*
 * Drives voice lines through AudioManager sequences, animator-state dialog behaviours and the
 * lip-sync controller, and reads back the posted "DX/" events, completion signals and error logs
 * as simulated time advances.
 */
using System.Linq;
using Fabric;
using UnityEngine;
using Xunit;

public class VoiceLineTests : GameTest
{
    /// <summary>
    /// Joins only the posted "DX/" events, in posting order.
    /// </summary>
    static string Lines() { return string.Join(" ", EventManager.postedEvents.Where(e => e.StartsWith("DX/"))); }

    [Fact]
    public void LinesPlayInOrderWithTheirMouthAnimationAndASequenceSignalsItsEnd()
    {
        int completed = 0;
        Make<AudioManager>("AudioManager").VOSequenceCompleteSignal.Connect(() => completed++);
        foreach (var line in new[] { "DX/A", "DX/B", "DX/C" }) EventManager.SetEventLength(line, 1f);
        AudioManager.Instance.PlayDoryDialogSequence(new[] { "DX/A", "DX/B" });
        Host.RunFor(0.5f);
        // Passed false, C joins after B instead of cutting in.
        AudioManager.Instance.PlayDoryDialogSequence("DX/C", false);
        Assert.Equal("DX/A", Lines());
        Host.RunFor(0.6f);
        Assert.Equal("DX/A DX/B", Lines());
        Host.RunFor(1f);
        // All three lines have played, but the sequence signals only once C ends, after the 3.2 s
        // mark.
        Assert.True(Lines() == "DX/A DX/B DX/C" && completed == 0);
        Host.RunFor(1.1f);
        Assert.Equal(1, completed);

        var anim = Make<Animator>("DoryCutscene");
        anim.AddBehaviour<PlayDialogFX>("Talk").dialog = "DX/Now";
        var later = anim.AddBehaviour<PlayDialogFX>("TalkLater");
        later.dialog = "DX/Later";
        later.delay = 0.5f;
        anim.EnterState("Talk");
        anim.EnterState("TalkLater");
        // The 0.5 s delay holds "DX/Later" back at 0.4 s; it is posted by 0.6 s.
        Host.RunFor(0.4f);
        Assert.EndsWith("DX/Now", Lines());
        Host.RunFor(0.2f);
        Assert.EndsWith("DX/Now DX/Later", Lines());

        var mouth = Make<Animator>("DoryAnimator", new GameObject("Dory").transform);
        var lipSync = mouth.transform.parent.gameObject.AddComponent<DoryLipSyncController>();
        Host.Step();
        lipSync.PlayLipSync("DX/Collect/First");
        lipSync.PlayLipSync("DX/Unknown");
        Assert.EndsWith("DX/Collect/First DX/Unknown", Lines());
        // A known line drives the mouth animator to its mapped state.
        Assert.Equal("dx_dory_012-510_ConfirmCollect0_dory", mouth.GetCurrentStateName());
        // An unknown line is still posted but logs an error naming it.
        Assert.Contains(Debug.Logs, l => l.StartsWith("Error: ") && l.Contains("DX/Unknown"));
    }

    [Fact]
    public void ANewSequenceCutsTheRunningOneAndAnEmptyLineIsSkipped()
    {
        int completed = 0;
        var audio = Make<AudioManager>("AudioManager");
        audio.VOSequenceCompleteSignal.Connect(() => completed++);
        EventManager.SetEventLength("DX/A", 1f);
        audio.PlayDoryDialogSequence(new[] { "DX/A", "DX/B" });
        Host.RunFor(0.5f);
        // The new sequence stops A at once; its empty first line is skipped, so C follows directly
        // and the cut sequence never signals completion.
        audio.PlayDoryDialogSequence(new[] { "", "DX/C" });
        Assert.False(EventManager.Instance.IsEventActive("DX/A"));
        Host.RunFor(1f);
        Assert.True(Lines() == "DX/A DX/C" && completed == 1);
    }
}
