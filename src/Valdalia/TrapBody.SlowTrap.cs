/*
 * A trap variant that shows the slow-trap friendly sprite when the local player owns it, and the
 * enemy sprite otherwise.
 */
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class SlowTrapBody : TrapBody
    {
        protected override Sprite GetTrapSprite(bool isFriendlyTrap)
        {
            if (!isFriendlyTrap)
            {
                return trapSettings.SlowTrapEnemySprite;
            }
            return trapSettings.SlowTrapFriendlySprite;
        }
    }
}
