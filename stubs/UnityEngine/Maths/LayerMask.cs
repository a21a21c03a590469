// Stand-in for the Unity engine: LayerMask, a bit mask of layers named as in the game's layer list, and which layers meet.
using System;
using System.Collections.Generic;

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

        /// <summary>The project's layer-collision matrix: the layers that a layer meets, where it does not meet every layer.</summary>
        private static readonly Dictionary<string, string[]> Meets = new Dictionary<string, string[]>
        {
            ["TriggerIgnore"] = new[] { "Border" },
            ["ServerBodyCollider"] = new[] { "ServerBodyCollider" }
        };

        public int value;

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(Names, layerName);

        /// <summary>Whether colliders on the two layers meet, as the matrix says both ways.</summary>
        internal static bool LayersMeet(int first, int second) => Allows(first, second) && Allows(second, first);

        private static bool Allows(int layer, int other) =>
            !Meets.TryGetValue(Name(layer) ?? "", out var layers) || Array.IndexOf(layers, Name(other)) >= 0;

        private static string Name(int layer) => layer >= 0 && layer < Names.Length ? Names[layer] : null;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
