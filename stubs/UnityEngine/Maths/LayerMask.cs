// Stand-in for the Unity engine: LayerMask, a bit mask of layers named as in the game's layer list.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>Unity's built-in layers, then the game's own from 8 on.</summary>
        private static readonly string[] Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "ServerPlayerBody", "Client", "LocalClient", "ServerBodyCollider", "TriggerIgnore",
            "PlayerAOI", "FoodQuad", "BRZoneCell", "Magnet", "DangerZoneChecker", "Border"
        };

        public int value;

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(Names, layerName);

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
