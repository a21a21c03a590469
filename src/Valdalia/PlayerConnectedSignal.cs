/*
 * Wraps one connected player, set in the constructor and read-only.
 */
namespace Valdalia
{
    public class PlayerConnectedSignal
    {
        public ValdaliaPlayer Player { get; }

        public PlayerConnectedSignal(ValdaliaPlayer player)
        {
            Player = player;
        }
    }
}
