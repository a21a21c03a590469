// Stand-in for Photon Bolt's launcher: starts Bolt in this process as the server or as a client.
using UdpKit;

public static class BoltLauncher
{
    public static void StartServer() => BoltNetwork.Start(true);

    public static void StartClient() => BoltNetwork.Start(false);

    /// <summary>The end point only aims a rejoin; with no network the client looks for sessions as usual.</summary>
    public static void StartClient(UdpEndPoint endpoint) => BoltNetwork.Start(false);
}
