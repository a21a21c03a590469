/*
 * Holds the player in a public field, so it can still be reassigned.
 */
namespace Valdalia
{
    public class PlayerGameOverSignal
    {
        public ValdaliaPlayer Player;

        public PlayerGameOverSignal(ValdaliaPlayer player)
        {
            Player = player;
        }
    }
}
