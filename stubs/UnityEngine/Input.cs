// Stand-in for Unity's Input (UnityEngine): the host sets keys, buttons, axes, the mouse and touches;
// GetKeyDown/GetKeyUp and GetMouseButtonDown hold only in the frame of the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_previousKeys = new HashSet<KeyCode>();
        static readonly bool[] s_buttons = new bool[3];
        static readonly bool[] s_previousButtons = new bool[3];
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                s_keys.Add(key);
            else
                s_keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            s_buttons[button] = down;
        }

        public static void SetAxis(string axisName, float value)
        {
            s_axes[axisName] = value;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        public static bool GetKey(string name)
        {
            // Enum names such as LeftAlt, in any case; Unity's GetKey(string) expects names such
            // as "left alt".
            return GetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keys.Contains(key) && !s_previousKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_keys.Contains(key) && s_previousKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_buttons[button] && !s_previousButtons[button];
        }

        public static float GetAxis(string axisName)
        {
            // An axis never set gives 0 here; Unity throws an ArgumentException for an axis that
            // is not set up.
            return s_axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Same value as GetAxis; in Unity, GetAxis smooths keyboard input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        internal static void EndFrame()
        {
            s_previousKeys.Clear();
            s_previousKeys.UnionWith(s_keys);
            Array.Copy(s_buttons, s_previousButtons, s_buttons.Length);
        }

        internal static void Reset()
        {
            s_keys.Clear();
            s_axes.Clear();
            Array.Clear(s_buttons);
            EndFrame();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Ended,
        Canceled
    }

    // The keys that the scripts and the host press.
    public enum KeyCode
    {
        A, D, E, Q, S, W, X, Tab, LeftAlt
    }
}
