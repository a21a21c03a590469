/*
 * Turns three client-raised Bolt events into static C# events on the server, first resolving the
 * sending connection to a player and dropping the event if none is found.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// The server-mode attribute means Bolt creates this listener only when running as server.
    /// </summary>
    [BoltGlobalBehaviour(BoltNetworkModes.Server)]
    public class GameStateServerCallbacks : GlobalEventListener
    {
        public static event Action<int> OnClientPressedSplitButton;
        public static event Action<ValdaliaPlayer, int> OnClientUsedItem;
        public static event Action<ValdaliaPlayer, int> OnClientUsedBufferItem;
        
        public override void OnEvent(OnClientPressedSplitButton evnt)
        {
            ValdaliaPlayer valdaliaPlayer = evnt.RaisedBy.GetPlayer();
            if (valdaliaPlayer != null)
            {
                // Subscribers receive only the player's user id here, while the other two events
                // pass the player object.
                OnClientPressedSplitButton?.Invoke(valdaliaPlayer.UserData.Id);
            }
        }

        public override void OnEvent(OnClientUsedItem evnt)
        {
            ValdaliaPlayer valdaliaPlayer = evnt.RaisedBy.GetPlayer();
            if (valdaliaPlayer != null)
            {
                // The index is forwarded as the client sent it, without a range check here.
                OnClientUsedItem?.Invoke(valdaliaPlayer, evnt.ItemIndex);
            }
        }
        
        public override void OnEvent(OnClientUsedBufferItem evnt)
        {
            ValdaliaPlayer valdaliaPlayer = evnt.RaisedBy.GetPlayer();
            if (valdaliaPlayer != null)
            {
                OnClientUsedBufferItem?.Invoke(valdaliaPlayer, evnt.BufferItemIndex);
            }
        }
    }
}
