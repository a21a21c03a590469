// Stand-in for the Unity engine: Input, read from the simulated device (see Device).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly List<Touch> Touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        public static int touchCount => Touches.Count;

        public static Touch[] touches => Touches.ToArray();
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Unity also has Moved, Ended and Canceled, and numbers Stationary 2, not 1.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Stationary
    }

    public enum KeyCode
    {
        Backspace = 8,
        Escape = 27
    }
}
