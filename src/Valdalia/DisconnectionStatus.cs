namespace Valdalia
{
    /// <summary>
    /// A status the server sends travels in GameDisconnectionToken's 3 bits, so those stay within
    /// 0..7; ConnectionInterrupted and Unknown are only set on the client.
    /// </summary>
    public enum DisconnectionStatus
    {
        None = 0,
        PlayerLeaveGame = 3,
        MetaServerError = 4,
        SkinNotAvailable = 5,
        AttemptToPlayFromSecondDevice = 6,
        ConnectionInterrupted = 7,
        Unknown = 8
    }
}
