// The start: does the engine's part for the first scene. It creates the boot object carrying
// InitialLoadingScene, runs frames until TitleScene is the active scene, and prints the log.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        Host.Reset();
        new GameObject("InitialLoadingScene").AddComponent<InitialLoadingScene>();
        for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != "TitleScene"; frame++)
            Host.Step();
        Host.Run(2);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        return SceneManager.GetActiveScene().name == "TitleScene" ? 0 : 1;
    }
}
