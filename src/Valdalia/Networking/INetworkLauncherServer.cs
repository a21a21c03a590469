/*
 * Server launcher adding a match id, an open-room flag and a call to update it.
 */
namespace Valdalia.Networking
{
    public interface INetworkLauncherServer : INetworkLauncher
    {
        string MatchId { get; }
        
        bool IsServerRoomOpen { get; }

        void UpdateServerInfo(bool isServerOpen);
    }
}
