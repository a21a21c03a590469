namespace Valdalia
{
    public enum ExitGameStatus
    {
        Leave,
        PlayerLeaveGame
    }
}
