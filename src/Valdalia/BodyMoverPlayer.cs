/*
 * Player-facing entry to the shared body mover: forwards the move direction for one player, or
 * logs a warning and moves nothing when the player is null.
 */
using UnityEngine;

namespace Valdalia
{
    public class BodyMoverPlayer : BodyMoverBase
    {
        private const string Tag = "BodyMoverPlayer";

        public BodyMoverPlayer(PlayerSettings playerSettings) : base(playerSettings)
        {
        }
        
        public void SimulateForPlayer(ValdaliaPlayer valdaliaPlayer, Vector2 direction)
        {
            if (valdaliaPlayer != null)
            {
                UpdatePosition(valdaliaPlayer, direction);
                return;
            }
            
            GameLogger.Warning($"{Tag}: SimulateForPlayer input parameter {nameof(valdaliaPlayer)} is null");
        }
    }
}
