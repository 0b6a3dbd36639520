// Stand-in of the Unity engine: the keyboard and buttons, fed by PlayMode's console lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// An unknown name gives false in this stub, whereas Unity throws an ArgumentException for
        /// a button that is not set up in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);

        /// <summary>"Horizontal": -1, 0 or 1 from the arrows and A/D.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            int right = GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0;
            int left = GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0;
            // The value jumps at once, like Unity's GetAxisRaw, whereas Unity's GetAxis eases
            // toward it by the axis's sensitivity and gravity.
            return right - left;
        }

        internal static void Hold(KeyCode key)
        {
            if (held.Add(key)) nextDown.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key)) nextUp.Add(key);
        }

        internal static void PushButton(string buttonName) => nextButtons.Add(buttonName);

        /// <summary>What happened since the last frame becomes this frame's downs and ups.</summary>
        internal static void BeginFrame()
        {
            Move(nextDown, down);
            Move(nextUp, up);
            buttons.Clear();
            buttons.UnionWith(nextButtons);
            nextButtons.Clear();
        }

        static void Move(HashSet<KeyCode> from, HashSet<KeyCode> to)
        {
            to.Clear();
            to.UnionWith(from);
            from.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            buttons.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            nextDown.Clear();
            nextUp.Clear();
            nextButtons.Clear();
            EndFrame();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
