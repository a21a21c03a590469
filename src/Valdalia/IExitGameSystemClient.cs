/*
 * Exits the game with a status and reports player disconnections with their reason.
 */
using System;

namespace Valdalia
{
    public interface IExitGameSystemClient
    {
        event Action<BoltConnection, DisconnectionStatus> OnPlayerDisconnected;

        void ExitGame(ExitGameStatus exitGameStatus);
    }
}
