using UnityEngine;

namespace Valdalia.NPC.Core
{
    /// <summary>
    /// Serializable pair of a priority level and a debug color, set in the inspector and read-only
    /// in code.
    /// </summary>
    [System.Serializable]
    public struct PriorityInfo
    {
        [SerializeField] private int priority;
        [SerializeField] private Color debugColor;

        public int Priority => priority;
        public Color DebugColor => debugColor;
    }
}
