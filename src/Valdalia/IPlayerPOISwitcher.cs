/*
 * Checks a player's entry into and exit from areas, based on the collider touched.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IPlayerPOISwitcher
    {
        void CheckAreaEnter(ValdaliaPlayer valdaliaPlayer, Collider2D other);

        void CheckAreaExit(ValdaliaPlayer valdaliaPlayer, Collider2D other);
    }
}
