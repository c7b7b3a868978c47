/*
 * Tests three debug controllers by building their objects in code and driving frames with
 * Host.Step or Host.RunFor. The level-select menu opens on a quick double click and pauses time.
 * It closes on Cancel, and its clear call wipes stored progress and reloads the scene. The
 * in-level debug menu removes itself. The prop grid builds one button per prop type and hands the
 * clicked prop to the game manager.
 */
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DebugMenuTests : GameTest
{

    [Fact]
    public void LevelSelectDebugMenuOpensOnDoubleClickAndClearsProgress()
    {
        // The scene load only takes effect on the next step, so the scene captured below is the
        // loaded one.
        SceneManager.LoadScene("LevelSelectScene");
        Host.Step();
        var scene = SceneManager.GetActiveScene();
        // Clicks reach the Button only through an EventSystem.
        Make<EventSystem>("EventSystem");
        var dbg = Make<LevelSelectDebugMenuController>("DebugMenu");
        // The Menu child is what the controller shows and hides; SetParent with false keeps its
        // local transform.
        var menu = new GameObject("Menu");
        menu.transform.SetParent(dbg.transform, false);
        var button = dbg.gameObject.AddComponent<Button>();
        button.onClick.AddListener(dbg.OnClick);
        Host.Step();
        Assert.False(menu.activeSelf);

        // With one click and a 0.5 s wait, the click is logged as single and the menu stays shut.
        Click(dbg.gameObject);
        Host.RunFor(0.5f);
        Assert.False(menu.activeSelf);
        Assert.Contains("Debug menu single clicked", Debug.Logs);

        // Two clicks 0.2 s apart count as a double click, which opens the menu and sets timeScale
        // to 0.
        Click(dbg.gameObject);
        Host.RunFor(0.2f);
        Click(dbg.gameObject);
        Host.RunFor(0.3f);
        Assert.True(menu.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Input.PressButton("Cancel");
        Host.Step();
        Assert.False(menu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Seeds progress with a level-4 state of star2, the intro marked seen and level 4 set, so
        // the clear has something to undo.
        GlobalSettings.m_gameInfo.m_levelStates[4] = GameInfo.LevelState.star2;
        GlobalSettings.m_gameInfo.m_seenTitleIntro = true;
        GlobalSettings.level._ = 4;
        dbg.ClearPlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("4") || PlayerPrefs.HasKey("ll"));
        Assert.Equal(GameInfo.LevelState.locked, GlobalSettings.m_gameInfo.m_levelStates[4]);
        Assert.False(GlobalSettings.m_gameInfo.m_seenTitleIntro);
        // The clear reloads LevelSelectScene; comparing with the scene from before shows a new
        // instance, which is visible only after a step.
        Host.Step();
        Assert.Equal("LevelSelectScene", SceneManager.GetActiveScene().name);
        Assert.NotEqual(scene, SceneManager.GetActiveScene());
        // After the host resets, a fresh GameInfo reads the stored state: last played level 0,
        // level 4 locked and level 0 unlocked.
        Host.Reset();
        var saved = new GameInfo();
        Assert.Equal(0, saved.m_lastPlayedLevel);
        Assert.Equal(GameInfo.LevelState.locked, saved.m_levelStates[4]);
        Assert.Equal(GameInfo.LevelState.unlocked, saved.m_levelStates[0]);
    }

    [Fact]
    public void InLevelDebugMenuRemovesItself()
    {
        var dm = Make<DebugMenuController>("DebugMenu");
        new GameObject("Menu").transform.SetParent(dm.transform, false);
        new GameObject("DebugPropGrid").transform.SetParent(dm.transform, false);
        dm.m_coordsToggle = Make<Toggle>("CoordsToggle", dm.transform);
        dm.m_txtDoryCoordinates = Make<Text>("DoryCoords", dm.transform);
        dm.m_txtDorySpeed = Make<InputField>("DorySpeed", dm.transform);
        dm.m_txtCameraSpeed = Make<InputField>("CameraSpeed", dm.transform);
        Host.Step();
        // Unity's == reports a destroyed object as null, so this shows the menu destroyed itself
        // on the first step.
        Assert.True(dm == null);
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("E"));
    }

    [Fact]
    public void PropGridPicksTheClickedProp()
    {
        // One sprite and prefab per PropType is registered as "PropPrefabs/<Type>PropPrefab"; the
        // sprites are kept to compare by reference.
        var sprites = new Sprite[(int)PropManager.PropType.Length];
        for (int i = 0; i < sprites.Length; i++)
        {
            var name = (PropManager.PropType)i + "PropPrefab";
            var prop = new GameObject(name);
            prop.AddComponent<SpriteRenderer>().sprite = sprites[i] = new Sprite { name = name };
            Host.RegisterResource("PropPrefabs/" + name, prop);
        }
        var prefab = new GameObject("PropButton", typeof(RectTransform), typeof(Image), typeof(Button));
        Make<Text>("Text", prefab.transform);
        Make<Image>("Image", prefab.transform);
        Host.RegisterResource("DebugPropButton", prefab);

        // Both managers are disabled so Unity calls no Update on them; they only hold the state
        // the picker writes.
        var gm = Make<GameManager>("GameManager");
        gm.enabled = false;
        gm.m_levelManager = gm.gameObject.AddComponent<LevelManager>();
        gm.m_levelManager.enabled = false;
        var intro = Make<Animator>("IntroCutscene");
        gm.m_levelManager.m_introCutscene = intro.gameObject;
        var images = new SpriteRenderer[3];
        // Three PropChoice buttons each hold a PropImage renderer, given to IntroCutscene as its
        // UI images.
        for (int i = 0; i < 3; i++) images[i] = Make<SpriteRenderer>("PropImage", Make<Button>("PropChoice" + i, intro.transform).transform);
        intro.gameObject.AddComponent<IntroCutscene>().UIImages = images;

        var picker = Make<DebugPropSelectionController>("DebugPropGrid");
        picker.m_debugPropButtonPrefab = prefab;
        var grid = Make<GridLayoutGroup>("Grid", picker.transform);
        Host.Step();

        // The grid holds 40 buttons, indexed by PropType value, so child Cake is the Cake button.
        Assert.Equal(40, grid.transform.childCount);
        var cake = grid.transform.GetChild((int)PropManager.PropType.Cake);
        Assert.Equal("Cake", cake.GetComponentInChildren<Text>().text);
        Assert.Same(sprites[(int)PropManager.PropType.Cake], cake.FindChild("Image").GetComponent<Image>().sprite);
        Assert.Null(GameObject.Find("CakePropPrefab"));

        // The click stores the Cake prefab as the first selected prop, posts the select sound and
        // hides the picker.
        Click(cake.gameObject);
        Assert.Equal("CakePropPrefab", gm.selectedProps[0].name);
        Assert.Contains("SFX/UI/PropSelectButton", EventManager.postedEvents);
        Assert.False(picker.gameObject.activeSelf);
    }
}
