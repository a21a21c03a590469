/*
 * Turns a pick-up type into the fixed dotted key string used for it.
 */
using UnityEngine;

namespace Valdalia
{
    public static class PickUpTypeHelper
    {
        private const string AbilityTypeString = "pickUp.type.ability";
        private const string EffectTypeString = "pickUp.type.effect";
        public static string TypeToString(PickUpType pickUpType)
        {
            var pickUpTypeString = string.Empty;
            // Only Ability and Effect have keys; any other value skips both cases and the method
            // returns string.Empty.
            switch (pickUpType)
            {
                case PickUpType.Ability:
                    pickUpTypeString = AbilityTypeString;
                    break;
                case PickUpType.Effect:
                    pickUpTypeString = EffectTypeString;
                    break;
            }

            return pickUpTypeString;
        }
    }
}
