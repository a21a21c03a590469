/*
 * Turns area-of-interest trigger events into visibility changes. Colliders that carry an
 * INetworkPOI are shown to the player's connection on enter and hidden on exit. Other colliders
 * are ignored.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerPOISwitcher : IPlayerPOISwitcher
    {
        public void CheckAreaEnter(ValdaliaPlayer valdaliaPlayer, Collider2D other)
        {
            other.GetComponent<INetworkPOI>()?.SetVisible(true, valdaliaPlayer.Connection);
        }

        public void CheckAreaExit(ValdaliaPlayer valdaliaPlayer, Collider2D other)
        {
            other.GetComponent<INetworkPOI>()?.SetVisible(false, valdaliaPlayer.Connection);
        }
    }
}
