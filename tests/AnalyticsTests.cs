/*
 * Checks the analytics wrapper through the event list that the shared DMOAnalytics object records.
 * Each entry is an event key with a map, and AssertEvent compares one entry's key and chosen map
 * values by index. The wrapper is driven both as a component, with host steps so its Start and
 * delayed destroy run, and through its static logging calls.
 */
using System.Collections.Generic;
using System.Linq;
using Disney.DMOAnalytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{

    /// <summary>
    /// This is the SDK object's own list, so clearing it resets the indexes that AssertEvent reads.
    /// </summary>
    static List<KeyValuePair<string, Dictionary<string, object>>> Logged => DMOAnalytics.SharedAnalytics.loggedEvents;

    static void AssertEvent(int i, string key, params (string, object)[] map)
    {
        Assert.Equal(key, Logged[i].Key);
        // Values compare with Equals, so a string "3" does not match an int 3, and a missing key
        // makes the dictionary indexer throw.
        foreach (var (k, v) in map) Assert.Equal(v, Logged[i].Value[k]);
    }

    [Fact]
    public void WrapperCallsReachTheSdkWithTheirKeysAndMaps()
    {
        GlobalSettings.level._ = 4;
        var wrapper = new GameObject("Analytics").AddComponent<DMOAnalyticsWrapper>();
        wrapper.m_logStartLevelOnStart = wrapper.m_endLevelOnDestroy = true;
        Host.Step();
        Object.Destroy(wrapper.gameObject);
        // This step flushes the destroy, which must log entries 1 and 2: the level end, then a
        // timing whose location is "4".
        Host.Step();
        DMOAnalyticsWrapper.LogPageView(DMOAnalyticsWrapper.PARENTS_SCREEN);
        DMOAnalyticsWrapper.StartTiming();
        DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.HOME_SCREEN);
        DMOAnalyticsWrapper.LogNavigation("home_screen", "age_gate", "Parent Section Button");
        DMOAnalyticsWrapper.LogAgeGate(true);
        DMOAnalyticsWrapper.LogGameAction("settings", "music", "off", 3);

        // There are three entries from the component's start and destroy, plus one for each static
        // call except StartTiming: 3 + 5 = 8.
        Assert.Equal(8, Logged.Count);
        AssertEvent(0, "game_action", ("context", "4"), ("action", "level_start"));
        AssertEvent(1, "game_action", ("context", "4"), ("action", "level_end_success"));
        AssertEvent(2, "timing", ("location", "4"));
        AssertEvent(3, "page_view", ("location", "parent_section"));
        AssertEvent(4, "timing", ("location", "home_screen"));
        Assert.True(float.TryParse((string)Logged[4].Value["elapsed_time"], out _));
        AssertEvent(5, "navigation_action", ("from_location", "home_screen"), ("to_location", "age_gate"), ("button_pressed", "Parent Section Button"));
        AssertEvent(6, "game_action", ("context", "age_gate"), ("action", "success"));
        AssertEvent(7, "game_action", ("context", "settings"), ("action", "music"), ("type", "off"), ("level", 3));
    }

    [Fact]
    public void StoppedLevelEndsOnceAndOptionalPartsAreLeftOut()
    {
        DMOAnalyticsWrapper.StartTiming(3);
        DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.PAUSE_SCREEN, 3);
        DMOAnalyticsWrapper.LogPageTiming(DMOAnalyticsWrapper.PAUSE_SCREEN, 10);
        DMOAnalyticsWrapper.LogGameAction("c", "a", "t");
        AssertEvent(0, "timing", ("location", "pause_screen"));
        // The call with 10, which StartTiming was not given, must report "0".
        AssertEvent(1, "timing", ("elapsed_time", "0"));
        Assert.False(Logged[2].Value.ContainsKey("level"));

        Logged.Clear();
        var wrapper = new GameObject("Analytics").AddComponent<DMOAnalyticsWrapper>();
        wrapper.m_endLevelOnDestroy = true;
        Host.Step();
        wrapper.StopLevel(true);
        Object.Destroy(wrapper.gameObject);
        Host.Step();
        // StopLevel has already ended the level, so the destroy must add no second end; only the
        // quit end and its timing remain.
        Assert.Equal(new[] { "game_action", "timing" }, Logged.Select(e => e.Key));
        AssertEvent(0, "game_action", ("context", "0"), ("action", "level_end_quit"));
    }
}
