/*
 * The constructor builds an event system, an orthographic main camera and a canvas whose 600 by
 * 400 image carries the listener, and records each signal into got as its kind followed by a
 * number. Pointer sets the simulated mouse, dispatches the matching pointer event to the area and
 * steps a frame. MoveTo only moves the mouse and steps, so the recorded move signals come from a
 * frame passing with the mouse moved, not from a dispatched event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// J38: pointer signals on a UI area, clicks on world objects, UI hit checks, selection hand-over.
public class PointerTests : GameTest
{
    readonly EventSystem events;
    readonly TouchListener pad;
    readonly List<string> got = new List<string>();

    public PointerTests()
    {
        events = Make<EventSystem>("EventSystem");
        var cam = Make<Camera>("Main Camera");
        cam.orthographic = true;
        cam.tag = "MainCamera";
        var canvas = Make<GraphicRaycaster>("Canvas");
        canvas.gameObject.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(960, 540);
        var area = Make<Image>("SwipeArea", canvas.transform);
        area.rectTransform.sizeDelta = new Vector2(600, 400);
        pad = area.gameObject.AddComponent<TouchListener>();
        // For down, move and up the recorded number is the pointer's x; for swipe the expected
        // list shows the drag distance, 200 for a drag from 700 to 900.
        pad.pointerDown.Connect(p => got.Add("down" + p.x));
        pad.pointerMove.Connect(p => got.Add("move" + p.x));
        pad.pointerUp.Connect(p => got.Add("up" + p.x));
        pad.swipe.Connect(p => got.Add("swipe" + p.x));
    }

    void Pointer(bool down, float x)
    {
        // y is fixed at 500, so only x varies between calls.
        var e = new PointerEventData(events) { position = new Vector2(x, 500) };
        Input.SetMouse(e.position, down);
        if (down) ExecuteEvents.Execute(pad.gameObject, e, ExecuteEvents.pointerDownHandler);
        else ExecuteEvents.Execute(pad.gameObject, e, ExecuteEvents.pointerUpHandler);
        Host.Step();
    }

    void MoveTo(float x) { Input.SetMousePosition(new Vector2(x, 500)); Host.Step(); }

    [Fact]
    public void PointerSignalsClicksAndSelection()
    {
        var shell = Make<BoxCollider>("Shell");
        shell.transform.position = new Vector3(3, 2);
        int clicks = 0, clamClicks = 0;
        shell.gameObject.AddComponent<Button>().onClick.AddListener(() => clicks++);
        shell.gameObject.AddComponent<Button3D>();
        var clam = Make<BoxCollider>("Clam");
        clam.transform.position = new Vector3(-3, -2);
        clam.gameObject.AddComponent<ClickListener>().m_clicked.Connect(() => clamClicks++);
        var play = Make<Button>("Play");
        var options = Make<Button>("Options");
        play.gameObject.AddComponent<SetOnButtonSelect>().m_setOnSelect = options.gameObject;
        Host.Step();

        // A drag past 50 points (111 pixels at 160 dpi) is a swipe; a shorter one is not.
        Pointer(true, 700);
        // The press at x 700 lands over the area, so the UI hit test reports true.
        Assert.True(UIUtils.IsPointerOverUIObject());
        MoveTo(730);
        Pointer(false, 900);
        // This drag spans 100 pixels, under the 111 pixel threshold, so no swipe is recorded.
        Pointer(true, 700);
        MoveTo(800);
        Pointer(false, 800);
        // The release may reach the listener's frame before the pointer-up event.
        Pointer(true, 700);
        // The mouse is released and a frame stepped before the pointer-up event is dispatched,
        // which is why swipe200 comes before up900 in the expected list.
        Input.SetMouse(new Vector2(900, 500), false);
        Host.Step();
        ExecuteEvents.Execute(pad.gameObject, new PointerEventData(events) { position = new Vector2(900, 500) }, ExecuteEvents.pointerUpHandler);
        Assert.Equal(new[] { "down700", "move730", "up900", "swipe200", "down700", "move800", "up800", "down700", "swipe200", "up900" }, got);

        // Under the mouse, the shell's button clicks on release and the clam signals on press.
        var at = Camera.main.WorldToScreenPoint(shell.transform.position);
        Input.SetMouse(at, true);
        Host.Step();
        // A world collider is not a UI object, so the UI hit test is false over the shell.
        Assert.False(UIUtils.IsPointerOverUIObject());
        Assert.Equal(0, clicks);
        Input.SetMouse(at, false);
        Host.Step();
        Input.SetMouse(Camera.main.WorldToScreenPoint(clam.transform.position), true);
        Host.Step();
        // (1, 1): the shell's button counted one click on release, and the clam counted its press.
        Assert.Equal((1, 1), (clicks, clamClicks));

        // Selecting Play must hand the selection to Options within one frame.
        events.SetSelectedGameObject(play.gameObject);
        Host.Step();
        Assert.Same(options.gameObject, events.currentSelectedGameObject);
    }
}
