/*
 * Builds a settings panel wired to a mixer and two button images, presses the SFX and music
 * toggles, and checks each toggle's sprite, mixer level and saved flag; a reset and restart then
 * shows the panel rebuilding its state from the saved flags alone.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    readonly AudioMixer mixer = new AudioMixer();
    Image sfx, music;

    SettingsScreenPanel BuildPanel()
    {
        var panel = Make<SettingsScreenPanel>("SettingsScreenPanel");
        panel.m_masterMixer = mixer;
        sfx = Make<Image>("BtnSFX", panel.transform);
        music = Make<Image>("BtnMusic", panel.transform);
        // One step lets the panel set its sprites from the saved flags before the first assertion
        // reads them.
        Host.Step();
        return panel;
    }

    /// <summary>
    /// Fails the test if the mixer parameter was never set, so a missing write shows up here rather
    /// than as a default value.
    /// </summary>
    float Level(string name) { Assert.True(mixer.GetFloat(name, out var v)); return v; }

    [Fact]
    public void SettingsPressesFlipSpriteMixerAndSavedFlags()
    {
        var panel = BuildPanel();
        Assert.Equal(new[] { "parentalCheckButton", "parentalCheckButton" }, new[] { sfx.sprite.name, music.sprite.name });

        panel.ButtonSFXPressed();
        panel.ButtonMusicPressed();
        Assert.Equal(new[] { "parentalGenericButton", "parentalGenericButton" }, new[] { sfx.sprite.name, music.sprite.name });
        Assert.Equal(new[] { -80f, -80f }, new[] { Level("SFXVolume"), Level("MXVolume") });
        Assert.Equal(new[] { 0f, 0f }, new[] { PlayerPrefs.GetFloat("v", 1), PlayerPrefs.GetFloat("bv", 1) });

        panel.ButtonMusicPressed();
        Assert.Equal("parentalCheckButton", music.sprite.name);
        // Unmuting music restores -5, while unmuting SFX restores 0.
        Assert.Equal(-5f, Level("MXVolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("bv", 0));

        // SFX was left muted and music on, and after the restart the sprites show exactly that.
        Host.Reset();
        RestartGame();
        panel = BuildPanel();
        Assert.Equal(new[] { "parentalGenericButton", "parentalCheckButton" }, new[] { sfx.sprite.name, music.sprite.name });
        panel.ButtonSFXPressed();
        Assert.Equal("parentalCheckButton", sfx.sprite.name);
        Assert.Equal(0f, Level("SFXVolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("v", 0));
    }
}
