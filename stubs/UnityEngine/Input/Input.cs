// Stand-in for the Unity engine (UnityEngine): Input, fed by the Player and tests through the Set*/AddText members.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Device state set between frames (SetKey, SetMouseButton, SetMousePosition, SetTouch, AddText, SetAxis) is what
    /// the next frame sees. EngineLoop calls BeginFrame at the start of a frame (edges and touch phases are computed
    /// there) and EndFrame at its end (edges, text and scroll are cleared). A press and release between two frames
    /// still gives a Down frame, then an Up frame.
    /// </summary>
    public static class Input
    {
        private sealed class Finger { public int id; public Vector2 position, lastPosition; public bool began, ended; }

        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Finger> fingers = new List<Finger>();
        private static Touch[] frameTouches = new Touch[0];
        private static string pendingText = "", frameText = "";
        private const string ScrollAxis = "Mouse ScrollWheel";
        private static float pendingScroll, frameScroll;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Always true here, whereas Unity reports whether a mouse device is present.
        /// </summary>
        public static bool mousePresent => true;
        /// <summary>
        /// The x part is always 0 here, while Unity also gives horizontal scrolling there.
        /// </summary>
        public static Vector2 mouseScrollDelta => new Vector2(0f, frameScroll);
        public static string inputString => frameText;
        public static Touch[] touches => (Touch[])frameTouches.Clone();
        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index) => frameTouches[index];

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => ButtonKeys(name).Any(GetKey);
        public static bool GetButtonDown(string name) => ButtonKeys(name).Any(GetKeyDown);
        public static bool GetButtonUp(string name) => ButtonKeys(name).Any(GetKeyUp);

        /// <summary>The value last given to SetAxis; "Mouse ScrollWheel" holds for one frame only.</summary>
        public static float GetAxis(string name) =>
            name == ScrollAxis ? frameScroll : axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// There is no smoothing here, so this always equals GetAxis, whereas Unity's GetAxis
        /// smooths keyboard axes by the input manager's settings and GetAxisRaw does not; an axis
        /// never set reads 0 here, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        // ---- Stand-in feed ----

        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void SetMouseButton(int button, bool isDown) { SetKey(KeyCode.Mouse0 + button, isDown); }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown) { if (held.Add(key)) pressed.Add(key); }
            else if (held.Remove(key)) released.Add(key);
        }

        /// <summary>A finger goes down (Began), moves (Moved/Stationary by position) and lifts (Ended, then it is gone).</summary>
        public static void SetTouch(int fingerId, Vector2 position, bool isDown)
        {
            Finger f = fingers.FirstOrDefault(t => t.id == fingerId);
            if (f == null)
            {
                if (!isDown) return;
                fingers.Add(f = new Finger { id = fingerId, lastPosition = position, began = true });
            }
            f.position = position;
            f.ended = !isDown;
        }

        public static void AddText(string s) { pendingText += s; }

        public static void SetAxis(string name, float value)
        {
            if (name == ScrollAxis) pendingScroll += value;
            else axes[name] = value;
        }

        public static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pressed);
            up = new HashSet<KeyCode>(released.Where(k => !pressed.Contains(k)));
            released.IntersectWith(pressed);   // released before this frame saw it pressed: Up on the next frame
            pressed.Clear();
            frameText = pendingText; pendingText = "";
            frameScroll = pendingScroll; pendingScroll = 0f;
            frameTouches = fingers.Select(f =>
            {
                TouchPhase phase = f.began ? TouchPhase.Began : f.ended ? TouchPhase.Ended
                    : f.position != f.lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
                f.began = false;
                // tapCount is always 1 here; Unity counts quick successive taps.
                return new Touch { fingerId = f.id, position = f.position, deltaPosition = f.position - f.lastPosition, phase = phase, tapCount = 1 };
            }).ToArray();
        }

        /// <summary>No key, button, finger, axis or text held: a fresh world's input (EngineLoop.Reset).</summary>
        public static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); down.Clear(); up.Clear(); axes.Clear(); fingers.Clear();
            frameTouches = new Touch[0];
            pendingText = frameText = "";
            pendingScroll = frameScroll = 0f;
        }

        public static void EndFrame()
        {
            down.Clear(); up.Clear();
            frameText = ""; frameScroll = 0f;
            foreach (Touch t in frameTouches)
                if (t.phase == TouchPhase.Ended) fingers.RemoveAll(f => f.id == t.fingerId);
            foreach (Finger f in fingers) f.lastPosition = f.position;
        }

        private static readonly Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode>
        {
            ["backspace"] = KeyCode.Backspace, ["tab"] = KeyCode.Tab, ["return"] = KeyCode.Return, ["escape"] = KeyCode.Escape,
            ["space"] = KeyCode.Space, ["delete"] = KeyCode.Delete, ["enter"] = KeyCode.KeypadEnter, ["+"] = KeyCode.Plus,
            ["-"] = KeyCode.Minus, ["="] = KeyCode.Equals, ["[+]"] = KeyCode.KeypadPlus, ["[-]"] = KeyCode.KeypadMinus,
            ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow, ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow,
            ["left shift"] = KeyCode.LeftShift, ["right shift"] = KeyCode.RightShift, ["left ctrl"] = KeyCode.LeftControl,
            ["right ctrl"] = KeyCode.RightControl, ["left alt"] = KeyCode.LeftAlt, ["right alt"] = KeyCode.RightAlt,
            ["mouse 0"] = KeyCode.Mouse0, ["mouse 1"] = KeyCode.Mouse1, ["mouse 2"] = KeyCode.Mouse2,
        };

        /// <summary>Unity's key names: "a".."z", "0".."9", "space", "up", "left shift", ...</summary>
        private static KeyCode KeyOf(string name)
        {
            if (name != null && name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name != null && name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name != null && keyNames.TryGetValue(name, out KeyCode k)) return k;
            // Names outside these and the table, such as "f1" or "home", throw here, though Unity
            // accepts them.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// <summary>The default input manager's buttons.</summary>
        private static KeyCode[] ButtonKeys(string name)
        {
            switch (name)
            {
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Fire3": return new[] { KeyCode.Mouse2, KeyCode.LeftShift };
                case "Jump": return new[] { KeyCode.Space };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter };
                case "Cancel": return new[] { KeyCode.Escape };
                // Unity's default Submit and Cancel also answer to joystick buttons, which are
                // left out here.
                default: throw new ArgumentException("Input Button " + name + " is not setup.");
            }
        }
    }
}
