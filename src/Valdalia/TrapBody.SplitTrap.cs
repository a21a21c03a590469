/*
 * A trap variant that shows the split-trap friendly sprite when the local player owns it, and the
 * enemy sprite otherwise.
 */
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class SplitTrapBody : TrapBody
    {
        protected override Sprite GetTrapSprite(bool isFriendlyTrap)
        {
            if (!isFriendlyTrap)
            {
                return trapSettings.SplitTrapEnemySprite;
            }
            return trapSettings.SplitTrapFriendlySprite;
        }
    }
}
