namespace Valdalia.NPC.Core
{
    /// <summary>
    /// Variable names that NPCFactory uses to fill behavior tree variables, so the tree's variables
    /// must be declared under exactly these strings.
    /// </summary>
    public static class SharedVariablesNames
    {
        public static readonly string BRZoneManagerServer = "BRZoneManagerServer";
        public static readonly string NpcAgent = "NpcAgent";
        public static readonly string SafePoints = "SafePoints";
        public static readonly string DangerPoints = "DangerPoints";
        public static readonly string PlayerInventoryServer = "PlayerInventoryServer";
        public static readonly string NpcContainer = "NpcContainer";
        public static readonly string BodySplitterServer = "BodySplitterServer";
    }
}
