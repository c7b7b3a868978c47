// Test helper: a fresh world and a fresh save folder for each test; tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

    // A fresh app start: an empty world, every static field of the game empty, and every static
    // initializer of the game run again (GlobalSettings makes its object and reads the saved progress anew).
    protected static void RestartGame()
    {
        Host.Reset();
        var types = typeof(GlobalSettings).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
        foreach (var type in types)
        {
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        foreach (var type in types.Where(t => t.TypeInitializer != null))
        {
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
