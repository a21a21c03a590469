/*
 * Layer numbers looked up by name in the project's layer settings, plus one shared sorting factor.
 */
using UnityEngine;


namespace Valdalia
{
    public static class LayersConstants
    {
        /// <summary>
        /// Each access calls LayerMask.NameToLayer again, and a name missing from the project's
        /// layers returns -1.
        /// </summary>
        public static int ServerLayer => LayerMask.NameToLayer("ServerPlayerBody");
        public static int ClientLayer => LayerMask.NameToLayer("Client");
        public static int LocalClientLayer => LayerMask.NameToLayer("LocalClient");
        public static int ServerBodyColliderLayer => LayerMask.NameToLayer("ServerBodyCollider");
        public static int TriggerIgnoreLayer => LayerMask.NameToLayer("TriggerIgnore");

        public static int PlayerAOILayer => LayerMask.NameToLayer("PlayerAOI");

        public static int FoodQuad => LayerMask.NameToLayer("FoodQuad");
        public static int BRZoneCell => LayerMask.NameToLayer("BRZoneCell");

        public static int MagnetLayer => LayerMask.NameToLayer("Magnet");
        public static int DangerZoneChecker => LayerMask.NameToLayer("DangerZoneChecker");

        /// <summary>
        /// Unlike the read-only layer properties, this is a mutable static field, so any code can
        /// change it.
        /// </summary>
        public static int BodyLayerOrderFactor = 1000;
    }
}
