/*
 * Static helpers for player bodies: they fetch the IPlayerBody component from a game object,
 * returning null when IsNull reports the object or component missing, and they compute a group's
 * centre of mass through PlayerCenterMass.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public static class PlayerBodyUtility
    {
        public static IPlayerBody GetPlayerBody(GameObject gameObj)
        {
            if(gameObj.IsNull())
            {
                return null;
            }

            IPlayerBody target = gameObj.GetComponent<IPlayerBody>();
            if (target.IsNull())
                return null;

            return target;
        }

        public static Vector2 GetCentreMass(List<IPlayerBody> bodies)
        {
            var playerCenterMass = new PlayerCenterMass(bodies);
            return playerCenterMass.GetCenterMass();
        }
    }
}
