/*
 * Records per-player statistics of a BR match, keyed by player id: splits, eaten bodies, place,
 * score, used pick-ups, collected drops, collected mass and zone deaths. StartBRMatch takes the
 * real players, the total player count and a match id. SendPlayerStatisticToServer reports its
 * success through a bool callback.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public interface IGameStatistics
    {
        void StartBRMatch(IList<ValdaliaPlayer> realPlayers, int allPlayersCount, string matchId);

        void EndBRMatch();

        void SetPlayerSplitted(int playerId);

        void SetPlayerEatBody(int playerId);

        void SetPlayerPlace(int playerId, int place);

        int GetPlayerPlace(int playerId);

        void SetPlayerScore(int playerId, int score);

        int GetPlayerScore(int playerId);

        void SetPlayerUsedPickUp(int playerId, BaseObjectData pickUpData);

        void SetPlayerCollectDrop(int playerId);

        void SetPlayerCollectedMass(int playerId, float mass);

        int GetTotalPlayersInGame();

        void SendPlayerStatisticToServer(int playerId, Action<bool> resultCallback);

        void SetIsPlayerDiedFromZone(int playerId, bool isDiedFromZone);
    }
}
