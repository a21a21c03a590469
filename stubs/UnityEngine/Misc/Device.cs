// Stand-in for the Unity engine: Device, the simulated keyboard and touch screen that the start and tests feed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Device
    {
        private static readonly List<KeyCode> PendingKeys = new List<KeyCode>();
        private static readonly List<Touch> PendingTouches = new List<Touch>();

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (PendingKeys) PendingKeys.Add(key);
        }

        /// <summary>A touch in the given phase is seen during the next frame.</summary>
        public static void Touch(Vector2 position, TouchPhase phase)
        {
            lock (PendingKeys) PendingTouches.Add(new Touch { position = position, phase = phase });
        }

        internal static void BeginFrame()
        {
            lock (PendingKeys)
            {
                Input.Down.Clear();
                Input.Down.UnionWith(PendingKeys);
                Input.Touches.Clear();
                Input.Touches.AddRange(PendingTouches);
                PendingKeys.Clear();
                PendingTouches.Clear();
            }
        }
    }
}
