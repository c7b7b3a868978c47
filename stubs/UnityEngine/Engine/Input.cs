// Stand-in for Unity's UnityEngine.Input (mouse, touches, buttons, axes, keys) and TouchScreenKeyboard.
// The host part sets the state; one-frame "down/up" flags clear at Host.FrameEnded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        /// <summary>
        /// The fingerId argument is ignored and not stored, unlike Unity's Touch, which keeps a
        /// fingerId.
        /// </summary>
        public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2, JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] _touches = new Touch[0];
        static Vector3 _mouse;

        public static bool touchSupported, simulateMouseWithTouches = true;

        static Input() { Host.FrameEnded += EndFrame; Host.Resetting += Clear; }

        static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in held.Where(k => k.StartsWith("once:")).ToArray()) { held.Remove(k); held.Remove(k.Substring(5)); up.Add(k.Substring(5)); }
            _touches = _touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
        }
        static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); _touches = new Touch[0]; _mouse = Vector3.zero;
            touchSupported = false; simulateMouseWithTouches = true;
        }
        static void Set(string key, bool isDown)
        {
            if (isDown && !held.Contains(key)) { held.Add(key); down.Add(key); }
            else if (!isDown && held.Remove(key)) { up.Add(key); held.Remove("once:" + key); }
        }

        // Host-side setters.
        public static void SetMouse(Vector3 position, bool buttonDown) { _mouse = position; Set("mouse0", buttonDown); }
        public static void SetMousePosition(Vector3 position) { _mouse = position; }
        public static void SetMouseButton(int button, bool isDown) { Set("mouse" + button, isDown); }
        public static void PressKey(KeyCode key) { Set("key:" + key, true); held.Add("once:key:" + key); }
        public static void SetButton(string buttonName, bool isDown) { Set("button:" + buttonName, isDown); }
        public static void PressButton(string buttonName) { Set("button:" + buttonName, true); held.Add("once:button:" + buttonName); }
        public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }

        // As in Unity, a touch stands for mouse button 0 while simulateMouseWithTouches is on.
        static bool Touched => simulateMouseWithTouches && _touches.Length > 0;
        public static Vector3 mousePosition => Touched ? (Vector3)_touches[0].position : _mouse;
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button) || button == 0 && Touched;
        /// <summary>
        /// Unlike GetMouseButton, this and GetMouseButtonUp ignore touches; in Unity, simulated
        /// touches also raise the down and up of button 0.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
        public static bool GetKey(KeyCode key) => held.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => down.Contains("key:" + key);
        public static bool GetKeyUp(KeyCode key) => up.Contains("key:" + key);
        public static bool GetButton(string buttonName) => held.Contains("button:" + buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains("button:" + buttonName);
        /// <summary>
        /// No setter fills the axes, so every axis reads 0 here; Unity throws an ArgumentException
        /// for an axis or button that its input manager does not define, where this stub gives 0 or
        /// false.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static int touchCount => _touches.Length;
        public static Touch[] touches => (Touch[])_touches.Clone();
        public static Touch GetTouch(int index) => _touches[index];
    }

    public class TouchScreenKeyboard
    {
        public static bool hideInput;
        public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard();
    }
}
