/*
 * Server factory that restarts, creates a player from a connection and a token, and assigns client
 * control.
 */
using Valdalia.Meta;

namespace Valdalia
{
    public interface IPlayerFactoryServer
    {
        void Restart();
        
        ValdaliaPlayer CreatePlayer(BoltConnection connection, UserToken userData);

        void AssignClientControl(BoltConnection boltConnection, ValdaliaPlayer player);
    }
}
