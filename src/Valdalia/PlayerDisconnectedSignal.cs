/*
 * Wraps one player, set in the constructor and read-only afterwards.
 */
namespace Valdalia
{
    public class PlayerDisconnectedSignal
    {
        public ValdaliaPlayer Player { get; }

        public PlayerDisconnectedSignal(ValdaliaPlayer player)
        {
            Player = player;
        }
    }
}
