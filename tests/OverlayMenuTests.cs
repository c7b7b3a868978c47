/*
 * These tests cover two menu components. PrivacyMenuController swaps an open button for a menu
 * that slides in, with an optional tint. MenuFader fades a CanvasGroup menu in and out and plays a
 * sound. Scene and Fader build the UI in code, wire the fields and button handlers, and step one
 * frame. Each test then clicks or calls a fade method and checks active states, positions and
 * alphas over time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OverlayMenuTests : GameTest
{

    /// <summary>
    /// Alpha of the object's Image colour.
    /// </summary>
    static float Alpha(GameObject go) { return go.GetComponent<Image>().color.a; }

    /// <summary>
    /// Objects made by Scene, read back by the tests.
    /// </summary>
    GameObject open, close, menu, tint;

    /// <summary>
    /// The menu and tint start inactive, with the menu at rest at (960,540). Button clicks are
    /// routed to the controller's handlers.
    /// </summary>
    PrivacyMenuController Scene(bool withTint, bool animateOpenButton)
    {
        Make<EventSystem>("EventSystem");
        var canvas = Make<Canvas>("Canvas");
        open = Ui("OpenBtn", canvas.transform);
        menu = Ui("Menu", canvas.transform, false);
        menu.transform.position = new Vector3(960, 540, 0);
        close = Ui("CloseBtn", menu.transform);
        tint = withTint ? Ui("Tint", canvas.transform, false) : null;
        var mc = Make<PrivacyMenuController>("PrivacyMenu");
        mc.m_openMenuButton = open; mc.m_closeMenuButton = close; mc.m_Menu = menu; mc.m_tint = tint;
        mc.m_animateOpenButton = animateOpenButton;
        open.GetComponent<Button>().onClick.AddListener(mc.OpenMenuButtonClickedHandler);
        close.GetComponent<Button>().onClick.AddListener(mc.CloseMenuButtonClickedHandler);
        Host.Step();
        return mc;
    }

    [Fact]
    public void OverlayMenuOpensAndClosesWithTween()
    {
        Scene(true, true);
        Assert.True(open.activeSelf && !menu.activeSelf && !tint.activeSelf);
        Assert.Equal(0f, Alpha(tint));

        Click(open);
        Assert.True(!open.activeSelf && menu.activeSelf && tint.activeSelf);
        // On opening, the menu jumps 590 above its rest y of 540, slides back within 1 s, and the
        // tint reaches alpha 0.5.
        Assert.Equal(1130f, menu.transform.position.y, 1);
        Host.RunFor(1f);
        Assert.Equal(540f, menu.transform.position.y, 1);
        Assert.Equal(0.5f, Alpha(tint), 2);

        Click(close);
        Host.RunFor(0.5f);
        // After closing, the menu and tint are still shown at 0.5 s and gone by 0.9 s. The open
        // button is back at full alpha by 1.5 s.
        Assert.True(menu.activeSelf && tint.activeSelf);
        Host.RunFor(0.4f);
        Assert.True(open.activeSelf && !menu.activeSelf && !tint.activeSelf);
        Host.RunFor(0.6f);
        Assert.Equal(1f, Alpha(open), 2);
        // No log line may start with "E".
        Assert.DoesNotContain(Debug.Logs, l => l.StartsWith("E"));
    }

    [Fact]
    public void MenuWithoutTintKeepsOpenButtonDisabled()
    {
        Scene(false, false);
        var openButton = open.GetComponent<Button>();
        Click(open);
        // Without the open-button animation, the open button stays visible but disabled while the
        // menu is open.
        Assert.True(open.activeSelf && !openButton.enabled && menu.activeSelf);
        Host.RunFor(1f);
        Assert.Equal(540f, menu.transform.position.y, 1);

        Click(close);
        Host.RunFor(0.6f);
        // It is enabled again, at full alpha, once the menu has closed.
        Assert.True(openButton.enabled && !menu.activeSelf);
        Assert.Equal(1f, Alpha(open));
    }

    MenuFader Fader()
    {
        var canvas = Make<Canvas>("Canvas");
        var group = Make<CanvasGroup>("Menu", canvas.transform);
        var fader = new GameObject("MenuFader");
        // Inactive while the fields are set, so its startup sees them.
        fader.SetActive(false);
        var mf = fader.AddComponent<MenuFader>();
        mf.m_openButton = Ui("OpenBtn", canvas.transform).GetComponent<Button>();
        mf.m_closeButton = Ui("CloseBtn", group.transform).GetComponent<Button>();
        mf.m_menu = group;
        mf.m_soundFXPlayer = Make<SoundFXPlayer>("SFX");
        mf.m_fadeAudioClip = new AudioClip("MenuWhoosh", 1f);
        fader.SetActive(true);
        Host.Step();
        return mf;
    }

    [Fact]
    public void MenuFaderFadesInAndOut()
    {
        var mf = Fader();
        var menu = mf.m_menu;
        Assert.False(menu.gameObject.activeSelf || menu.interactable);

        mf.FadeIn(0.5f);
        // FadeIn shows the menu at alpha 0, hides the open button, enables the close button and
        // plays the whoosh clip.
        Assert.True(menu.gameObject.activeSelf && !mf.m_openButton.gameObject.activeSelf && mf.m_closeButton.enabled);
        Assert.Equal(0f, menu.alpha);
        Assert.Contains(mf.m_soundFXPlayer.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip == mf.m_fadeAudioClip);
        Host.RunFor(0.6f);
        Assert.True(menu.alpha == 1f && menu.interactable && !mf.fading);

        mf.FadeOut(0.5f);
        // FadeOut makes the menu non-interactable at once and swaps the buttons back; after the
        // fade, the menu is hidden.
        Assert.True(!menu.interactable && mf.m_openButton.gameObject.activeSelf && !mf.m_closeButton.enabled);
        Host.RunFor(0.6f);
        Assert.True(menu.alpha == 0f && !menu.gameObject.activeSelf && !mf.fading);
    }

    [Fact]
    public void MenuFaderReopenedWhileFadingOutStaysOpen()
    {
        var mf = Fader();
        mf.FadeIn(0.5f);
        Host.RunFor(0.6f);
        mf.FadeOut(0.5f);
        Host.RunFor(0.2f);
        // Calling FadeIn 0.2 s into a fade-out still ends fully open and interactable.
        mf.FadeIn(0.5f);
        Host.RunFor(0.6f);
        Assert.True(mf.m_menu.gameObject.activeSelf && mf.m_menu.alpha == 1f && mf.m_menu.interactable);
    }
}
