// Stand-in for UnityEngine.Input (Unity engine): keys pressed through StandIn.Engine.PressKey; no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> s_pending = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static bool s_clickPending, s_click;
        static Vector3 s_mousePosition;

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        /// <summary>
        /// Always 0, and touches is always empty. Unity reports the screen's current touches, but
        /// code that reads touches here never sees any.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        // A pressed key is down (GetKeyDown) for one frame and released (button up) in the next.
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return AnyOf(buttonName, s_down); }
        public static bool GetButtonUp(string buttonName) { return AnyOf(buttonName, s_up); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_click; }
        /// <summary>
        /// True only in the one frame after Click, and only for button 0, so it behaves like
        /// GetMouseButtonDown. In Unity, GetMouseButton stays true for as long as the button is
        /// held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_click; }

        // The input manager's virtual buttons.
        static bool AnyOf(string buttonName, HashSet<KeyCode> keys)
        {
            switch (buttonName)
            {
                case "Submit": return keys.Contains(KeyCode.Space);
                case "Cancel":
                case "Menu":
                case "Menu_X1": return keys.Contains(KeyCode.Escape);
                default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            }
        }

        internal static void Press(KeyCode key) { s_pending.Add(key); }

        // A mouse click at a screen point, down during the next frame.
        internal static void Click(Vector3 position)
        {
            s_mousePosition = position;
            s_clickPending = true;
        }

        internal static void NewFrame()
        {
            s_up = s_down;
            s_down = s_pending;
            s_pending = new HashSet<KeyCode>();
            s_click = s_clickPending;
            s_clickPending = false;
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_down.Clear();
            s_up.Clear();
            s_click = s_clickPending = false;
            s_mousePosition = new Vector3(0f, 0f, 0f);
            multiTouchEnabled = true;
        }
    }
}
