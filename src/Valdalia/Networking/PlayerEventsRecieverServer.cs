/*
 * A server-only Bolt listener that stores the camera parameters a client sends on that client's
 * player data and marks them installed. Events with no sender or no player change nothing.
 */
using Bolt;

namespace Valdalia.Networking
{
    [BoltGlobalBehaviour(BoltNetworkModes.Server)]
    public class PlayerEventsRecieverServer : GlobalEventListener
    {
        public override void OnEvent(ClientCameraParametersEvent evnt)
        {
            ValdaliaPlayer valdaliaPlayer = evnt.RaisedBy?.GetPlayer();

            if(valdaliaPlayer != null)
            {
                valdaliaPlayer.PlayerData.CameraAspectRatio = evnt.CameraAspectRatio;
                valdaliaPlayer.PlayerData.BorderInUnits = evnt.BorderInUnits;
                valdaliaPlayer.PlayerData.IsCameraParametersInstalled = true;
            }
        }
    }
}
