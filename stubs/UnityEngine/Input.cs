// Stand-in for the Unity engine: UnityEngine.Input. The player (or a test) sets the state; a press lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static string inputString { get; private set; } = "";
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>Presses a key (or a Mouse0..Mouse6 button): down in the next frame, up in the one after.</summary>
        public static void Press(KeyCode key) { s_pending.Add(key); }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        /// <summary>
        /// GetAxis always gives 0 and GetButtonDown always false, while Unity reads both from its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetButtonDown(string buttonName) { return false; }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_pending);
            s_held.UnionWith(s_pending);
            s_pending.Clear();
            var typed = new System.Text.StringBuilder();
            // Only keys from Space to Z count, each as the character of its key code with no shift
            // applied, unlike Unity, which reports the characters typed.
            foreach (KeyCode k in s_down) if (k >= KeyCode.Space && k <= KeyCode.Z) typed.Append((char)k);
            inputString = typed.ToString();
        }

        internal static void EndFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_held);
            s_held.Clear();
        }

        internal static IEnumerable<Event> GuiEvents()
        {
            foreach (KeyCode k in s_down)
            {
                if (k >= KeyCode.Mouse0) yield return new Event { type = EventType.MouseDown, button = k - KeyCode.Mouse0, mousePosition = mousePosition };
                else yield return new Event { type = EventType.KeyDown, keyCode = k };
            }
            yield return new Event { type = EventType.Repaint };
        }

        internal static void Reset()
        {
            s_pending.Clear(); s_down.Clear(); s_held.Clear(); s_up.Clear();
            inputString = "";
        }
    }
}
