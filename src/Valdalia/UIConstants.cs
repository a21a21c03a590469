/*
 * One shared multiplier value, held in a mutable static field rather than a const.
 */
using UnityEngine;
using Valdalia;

namespace Valdalia
{
    public static class UIConstants
    {
        public static int MagicMassMultiplayer = 5;
    }
}
