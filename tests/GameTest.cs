// Test helper: a fresh world and a fresh save folder for each test; tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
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

    // A UI element (RectTransform and Image, a Button unless told otherwise) under parent.
    protected static GameObject Ui(string name, Transform parent, bool button = true)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Image));
        if (button) go.AddComponent<Button>();
        go.transform.SetParent(parent, false);
        return go;
    }

    // A pointer click on go, as the EventSystem sends it.
    protected static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    // A level scene's camera rig (a shaking rig under "CameraContainerPrefab", the orthographic main camera
    // in it) and its bubble HUD ("BubbleCounterPrefab" with its Text and "BubbleCollectable").
    protected static DoryCameraController MakeCameraRigAndHud()
    {
        var rig = Make<DoryCameraController>("CameraRig", new GameObject("CameraContainerPrefab").transform);
        rig.gameObject.AddComponent<Animator>();
        var cam = Make<Camera>("Main Camera", rig.transform);
        cam.orthographic = true;
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var shake = rig.gameObject.AddComponent<PerlinShake>();
        shake.m_objectsToShake = new[] { cam.gameObject };
        shake.m_shakeDefinitons = new[] { new Vector3(0.2f, 4, 0.1f), new Vector3(0.4f, 4, 0.2f), new Vector3(0.6f, 4, 0.5f) };
        var counter = new GameObject("BubbleCounterPrefab");
        counter.AddComponent<Animator>();
        counter.AddComponent<Text>().text = "0";
        Make<Animator>("BubbleCollectable", counter.transform);
        return rig;
    }

    // A level's intro cutscene with its three prop buttons, and the level's props as prefabs (collider, sprite, voice line "DX/Props/<prop>").
    protected static IntroCutscene MakeIntroCutscene(GameManager game)
    {
        var intro = new GameObject("IntroCutscene");
        intro.AddComponent<Animator>();
        var cutscene = intro.AddComponent<IntroCutscene>();
        cutscene.UIImages = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            cutscene.UIImages[i] = Make<SpriteRenderer>("Image", Make<Button>("Prop" + i, intro.transform).transform);
            var prop = Make<BoxCollider2D>(game.m_applicableProps[i] + "PropPrefab").gameObject;
            prop.AddComponent<SpriteRenderer>();
            prop.AddComponent<PropNameVOReference>().m_propNameVOAudioClip = "DX/Props/" + game.m_applicableProps[i];
            Host.RegisterResource("PropPrefabs/" + prop.name, prop);
        }
        return cutscene;
    }
}
