/*
 * Adds the given number of players.
 */
namespace Valdalia.NPC
{
    public interface INPCManager
    {
        void AddPlayers(int count);
    }
}
