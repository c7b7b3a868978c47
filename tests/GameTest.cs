// Test helper: a fresh world and a fresh save folder for each test; tests run one at a time.
using System;
using System.IO;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        RestartGame();
    }

    // A fresh app start: an empty world, and every static initializer of the game runs again
    // (GlobalSettings makes its object and reads the saved progress anew).
    protected static void RestartGame()
    {
        Host.Reset();
        foreach (var type in typeof(GlobalSettings).Assembly.GetTypes())
            if (!type.ContainsGenericParameters && type.TypeInitializer != null)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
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
