/*
 * Reasons for exiting a game, of which Leave is the only one.
 */
namespace Valdalia
{
    public enum ExitGameStatus
    {
        Leave
    }
}
