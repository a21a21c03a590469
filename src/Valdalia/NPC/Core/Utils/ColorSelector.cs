/*
 * Maps a priority value back to the debug color of the settings entry that holds it. Entries are
 * compared in a fixed order, so when two entries share a priority value the earlier entry's color
 * wins. A value that matches none of the nine entries gets magenta.
 */
using Valdalia.Settings;
using UnityEngine;

namespace Valdalia.NPC.Core.Utils
{
    public static class ColorSelector
    {
        public static Color ChooseColor(NpcPriorityLevelsSettings NpcPriorityLevels, int priority)
        {
            // Example: if DangerZone and DangerBody both use 10, a priority of 10 always gets the
            // DangerZone color.
            if (priority == NpcPriorityLevels.DangerZonePriorityInfo.Priority)
            {
                return NpcPriorityLevels.DangerZonePriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.DangerBodyPriorityInfo.Priority)
            {
                return NpcPriorityLevels.DangerBodyPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.DangerBushPriorityInfo.Priority)
            {
                return NpcPriorityLevels.DangerBushPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.DropPriorityInfo.Priority)
            {
                return NpcPriorityLevels.DropPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.FoodPriorityInfo.Priority)
            {
                return NpcPriorityLevels.FoodPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.ItemPriorityInfo.Priority)
            {
                return NpcPriorityLevels.ItemPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.NeutralPointInfo.Priority)
            {
                return NpcPriorityLevels.NeutralPointInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.PreyBodyPriorityInfo.Priority)
            {
                return NpcPriorityLevels.PreyBodyPriorityInfo.DebugColor;
            }
            if (priority == NpcPriorityLevels.TrapPriorityInfo.Priority)
            {
                return NpcPriorityLevels.TrapPriorityInfo.DebugColor;
            }

            // Magenta marks a value that no checked entry uses.
            return Color.magenta;
        }
    }
}
