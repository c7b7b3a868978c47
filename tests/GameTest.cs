// Test helper: a fresh world and a fresh save folder for each test; tests run one at a time.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Host.Reset();
        RestartGame();
    }

    // A fresh app start for the game's own static state: every static initializer of the game runs
    // again (GlobalSettings makes its object and reads the saved progress anew).
    protected static void RestartGame()
    {
        foreach (var type in typeof(GlobalSettings).Assembly.GetTypes())
            if (!type.ContainsGenericParameters && type.TypeInitializer != null)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                type.TypeInitializer.Invoke(null, null);
            }
    }

    public void Dispose() { Host.Reset(); }

    protected static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
