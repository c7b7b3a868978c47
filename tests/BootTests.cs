/*
 * Checks that the boot component alone makes TitleScene the active scene, with its
 * finished-loading log, within ten frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootLoadsTitleScene()
    {
        new GameObject("InitialLoadingScene").AddComponent<InitialLoadingScene>();
        Host.Run(10);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.Contains(Debug.Logs, l => l.StartsWith("Finished loading scene TitleScene"));
    }
}
