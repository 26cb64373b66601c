// Stand-in for Unity's engine, not Unity: Input (mouse, touches, keys, axes handed in by the host for a frame), Screen and the OnMouse messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
    }

    /// <summary>A finger on the screen; the host makes them (object initialiser) and hands them in with Engine.SetTouches.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        /// <summary>In pixels from the bottom left corner.</summary>
        public Vector2 position { get; set; }

        /// <summary>The move since the last frame (filled in from the finger's last position when left zero).</summary>
        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Screen
    {
        internal static int s_Width = 1920;
        internal static int s_Height = 1080;

        /// <summary>In pixels; 1920 unless the host sets it with Engine.SetScreenSize.</summary>
        public static int width => s_Width;

        /// <summary>In pixels; 1080 unless the host sets it with Engine.SetScreenSize.</summary>
        public static int height => s_Height;

        internal static void Reset()
        {
            s_Width = 1920;
            s_Height = 1080;
        }
    }

    /// <summary>
    /// What the host handed in for the current frame (Engine.SetMouse, SetTouches, PressKey, HoldKey, SetAxis); changes take
    /// effect at the next Engine.Step, and the Down/Up states hold for that one frame.
    /// </summary>
    public static class Input
    {
        private const int Buttons = 3;

        // Handed in by the host for the next frame.
        internal static Vector2 s_NextMouse;
        internal static readonly bool[] s_NextButtons = new bool[Buttons];
        internal static Touch[] s_NextTouches;
        internal static readonly HashSet<KeyCode> s_NextHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_NextTaps = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // The current frame.
        private static Vector3 s_Mouse;
        private static readonly bool[] s_Buttons = new bool[Buttons];
        private static readonly bool[] s_ButtonsDown = new bool[Buttons];
        private static readonly bool[] s_ButtonsUp = new bool[Buttons];
        private static Touch[] s_Touches = Array.Empty<Touch>();
        private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        // The primary pointer (first touch, else the left mouse button) for OnMouse messages and the EventSystem.
        internal static Vector2 s_PointerPosition;
        internal static int s_PointerId = -1;
        internal static bool s_PointerHeld;
        internal static bool s_PointerPressed;
        internal static bool s_PointerReleased;

        public static Vector3 mousePosition => s_Mouse;

        public static bool GetMouseButton(int button) => button >= 0 && button < Buttons && s_Buttons[button];

        public static bool GetMouseButtonDown(int button) => button >= 0 && button < Buttons && s_ButtonsDown[button];

        public static bool GetMouseButtonUp(int button) => button >= 0 && button < Buttons && s_ButtonsUp[button];

        public static int touchCount => s_Touches.Length;

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        /// <summary>A key or mouse button went down this frame.</summary>
        public static bool anyKeyDown => s_Down.Count > 0 || Array.IndexOf(s_ButtonsDown, true) >= 0;

        /// <summary>The value the host set with Engine.SetAxis; 0 for any other axis.</summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Takes what the host handed in as this frame's state.</summary>
        internal static void BeginFrame()
        {
            s_Mouse = new Vector3(s_NextMouse.x, s_NextMouse.y, 0f);
            for (int i = 0; i < Buttons; i++)
            {
                s_ButtonsDown[i] = s_NextButtons[i] && !s_Buttons[i];
                s_ButtonsUp[i] = !s_NextButtons[i] && s_Buttons[i];
                s_Buttons[i] = s_NextButtons[i];
            }
            var held = new HashSet<KeyCode>(s_NextHeld);
            held.UnionWith(s_NextTaps);
            var down = new HashSet<KeyCode>(held);
            down.ExceptWith(s_Held);
            down.UnionWith(s_NextTaps);
            var up = new HashSet<KeyCode>(s_Held);
            up.ExceptWith(held);
            s_NextTaps.Clear();
            s_Held = held;
            s_Down = down;
            s_Up = up;
            s_Touches = NextTouches();
            bool pointerHeld;
            if (s_Touches.Length > 0)
            {
                Touch t = s_Touches[0];
                pointerHeld = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
                s_PointerPosition = t.position;
                s_PointerId = t.fingerId;
            }
            else
            {
                pointerHeld = s_Buttons[0];
                s_PointerPosition = s_NextMouse;
                s_PointerId = -1;
            }
            s_PointerPressed = pointerHeld && !s_PointerHeld;
            s_PointerReleased = !pointerHeld && s_PointerHeld;
            s_PointerHeld = pointerHeld;
        }

        /// <summary>
        /// The touches handed in (deltaPosition filled in from the finger's last position when zero); without new ones,
        /// the last ones go on: Began and Moved become Stationary, Ended and Canceled are gone.
        /// </summary>
        private static Touch[] NextTouches()
        {
            Touch[] previous = s_Touches;
            if (s_NextTouches == null)
            {
                var kept = new List<Touch>();
                foreach (Touch t in previous)
                {
                    if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    {
                        kept.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
                    }
                }
                return kept.ToArray();
            }
            Touch[] next = s_NextTouches;
            s_NextTouches = null;
            for (int i = 0; i < next.Length; i++)
            {
                if (next[i].deltaPosition != Vector2.zero)
                {
                    continue;
                }
                foreach (Touch p in previous)
                {
                    if (p.fingerId == next[i].fingerId && p.phase != TouchPhase.Ended && p.phase != TouchPhase.Canceled)
                    {
                        next[i].deltaPosition = next[i].position - p.position;
                    }
                }
            }
            return next;
        }

        internal static void Reset()
        {
            s_NextMouse = Vector2.zero;
            s_Mouse = Vector3.zero;
            Array.Clear(s_NextButtons, 0, Buttons);
            Array.Clear(s_Buttons, 0, Buttons);
            Array.Clear(s_ButtonsDown, 0, Buttons);
            Array.Clear(s_ButtonsUp, 0, Buttons);
            s_NextTouches = null;
            s_Touches = Array.Empty<Touch>();
            s_NextHeld.Clear();
            s_NextTaps.Clear();
            s_Held = new HashSet<KeyCode>();
            s_Down = new HashSet<KeyCode>();
            s_Up = new HashSet<KeyCode>();
            s_Axes.Clear();
            s_PointerPosition = Vector2.zero;
            s_PointerId = -1;
            s_PointerHeld = false;
            s_PointerPressed = false;
            s_PointerReleased = false;
        }
    }

    public static partial class Engine
    {
        private static GameObject s_MouseTarget;

        /// <summary>The mouse for the next frame: its position in pixels (from the bottom left) and whether the left button is down.</summary>
        public static void SetMouse(Vector2 position, bool pressed)
        {
            Input.s_NextMouse = position;
            Input.s_NextButtons[0] = pressed;
        }

        /// <summary>Whether mouse button 0 (left), 1 (right) or 2 (middle) is down in the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            Input.s_NextButtons[button] = pressed;
        }

        /// <summary>The touches of the next frame (none: no touches); after it they go on as Stationary until new ones are handed in.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_NextTouches = (Touch[])(touches ?? Array.Empty<Touch>()).Clone();
        }

        /// <summary>The key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_NextTaps.Add(key);
        }

        /// <summary>The key goes down in the next frame and stays down until ReleaseKey.</summary>
        public static void HoldKey(KeyCode key)
        {
            Input.s_NextHeld.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.s_NextHeld.Remove(key);
        }

        /// <summary>What Input.GetAxis(axisName) gives from the next frame on.</summary>
        public static void SetAxis(string axisName, float value)
        {
            Input.s_Axes[axisName] = value;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.s_Width = Math.Max(1, width);
            Screen.s_Height = Math.Max(1, height);
        }

        /// <summary>Where a world point shows on the screen of Camera.main (pixels from the bottom left; z is the depth along the view).</summary>
        public static Vector3 ScreenPointOf(Vector3 worldPoint)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                throw new InvalidOperationException("ScreenPointOf needs an enabled camera tagged \"MainCamera\".");
            }
            return cam.WorldToScreen(worldPoint);
        }

        /// <summary>Before Update: OnMouseDown/OnMouseUpAsButton from the primary pointer over a collider, then the EventSystem.</summary>
        private static void RunPointerEvents()
        {
            if (Input.s_PointerPressed)
            {
                s_MouseTarget = MouseTarget();
                if (!(s_MouseTarget is null))
                {
                    SendToObject(s_MouseTarget, "OnMouseDown", null);
                }
            }
            else if (Input.s_PointerReleased)
            {
                GameObject pressed = s_MouseTarget;
                s_MouseTarget = null;
                if (!(pressed is null) && ReferenceEquals(MouseTarget(), pressed))
                {
                    SendToObject(pressed, "OnMouseUpAsButton", null);
                }
            }
            RunEventSystem();
        }

        /// <summary>The object under the pointer, seen from Camera.main: the hit Rigidbody's object, else the hit collider's.</summary>
        private static GameObject MouseTarget()
        {
            Camera cam = Camera.main;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(Input.s_PointerPosition), out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers))
            {
                return null;
            }
            return hit.rigidbody?.gameObject ?? hit.collider.gameObject;
        }
    }
}
