// Stand-in for UnityEngine.Input (no Unity here): keys, mouse buttons and touches queued by UnityEngine.Engine for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static Touch[] s_PendingTouches, s_Touches = new Touch[0];

        internal static void Press(KeyCode key) => s_Pending.Add(key);
        internal static void SetTouches(Touch[] touches) => s_PendingTouches = touches ?? new Touch[0];

        internal static void NewFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Up.ExceptWith(s_Down);
            s_Pending.Clear();
            s_Touches = s_PendingTouches ?? new Touch[0];
            s_PendingTouches = null;
        }

        internal static void Reset()
        {
            s_Pending.Clear(); s_Down.Clear(); s_Up.Clear();
            s_PendingTouches = null; s_Touches = new Touch[0];
        }

        /// <summary>
        /// A pressed key counts as down only for the one frame after NewFrame, so GetKey gives the
        /// same answer as GetKeyDown here. Unity keeps GetKey true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetMouseButton(int button) => s_Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => s_Up.Contains(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => Engine.mousePosition;
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
    }

    public enum KeyCode { Tab = 9, Return = 13, LeftShift = 304, Mouse0 = 323 }
}
