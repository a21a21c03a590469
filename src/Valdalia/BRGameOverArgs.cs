/*
 * Immutable event data that describes how one player's battle-royale match ended: their finishing
 * place out of the total number of players, their score, and whether another player killed them,
 * with that killer's name.
 */
using System;

namespace Valdalia
{
    public class BRGameOverArgs : EventArgs
    {
        public int Place { get; }

        public int Score { get; }
        
        public bool IsDeadByPlayer { get; }

        public string KillerName { get; }

        public int TotalPlayersInGame { get; }

        public BRGameOverArgs(int place, bool isDeadByPlayer, string killerName, int totalPlayersInGame, int score)
        {
            Place = place;
            IsDeadByPlayer = isDeadByPlayer;
            KillerName = killerName;
            TotalPlayersInGame = totalPlayersInGame;
            Score = score;
        }
    }
}
