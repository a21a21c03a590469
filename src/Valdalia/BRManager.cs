/*
 * Runs the server side of a battle-royale match as a MonoBehaviour. StartMatch hooks the
 * player-removed and reconnect events, initializes the zone manager and announces the start. It
 * stops the match at once if no real player is alive. Deaths arrive through KillPlayer, either
 * from a game-over signal or from a player leaving. Each death and each removal re-checks whether
 * the match is over, and the MatchState value lets the end coroutines start only from the right
 * state. When one real player and no NPCs remain, that player is sent first place after a short
 * delay. After a longer delay the match stops, the zone is terminated and OnMatchEnded is raised.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using Valdalia.Settings;

namespace Valdalia
{
    public class BRManager : MonoBehaviour
    {
        private const string Tag = "BRManager";
        /// <summary>
        /// Seconds spent in PrepareToStop before StopMatch runs.
        /// </summary>
        private const float DelayBeforeStopMatch = 10f;
        /// <summary>
        /// Seconds the last survivor waits before being sent first place.
        /// </summary>
        private const float DelayBeforeKillLastPlayer = 2f;

        public event Action OnMatchEnded;

        /// <summary>
        /// Stops the player-removed handler from being subscribed twice if StartMatch runs again,
        /// and tells StopMatch whether there is anything to unsubscribe.
        /// </summary>
        private bool isCallbacksSeted;
        private BRMatchSettings brMatchSettings;
        private BRZoneManagerServer brZoneManagerServer;
        private PlayersContainer playersContainer;
        private IGameStatistics gameStatistics;
        private IPlayerConnectionHandlerServer playerConnectionHandlerServer;
        private IExitGameSystemServer exitGameSystemServer;
        private MatchState currentMatchState;
        /// <summary>
        /// Kept so CheckMatchEnd can cancel the winner coroutine if the last real player disappears
        /// during its delay.
        /// </summary>
        private IEnumerator endMatchRoutine;
        private Valdalia.NPC.NPCManager npcManager;

        [Inject]
        public void Contsruct(BRZoneManagerServer brZoneManagerServer, PlayersContainer playersContainer, 
            IGameStatistics gameStatistics, BRMatchSettings brMatchSettings, Valdalia.NPC.NPCManager npcManager,
            IPlayerConnectionHandlerServer playerConnectionHandlerServer, IExitGameSystemServer exitGameSystemServer)
        {
            this.brZoneManagerServer = brZoneManagerServer;
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;
            this.brMatchSettings = brMatchSettings;
            this.npcManager = npcManager;
            this.playerConnectionHandlerServer = playerConnectionHandlerServer;
            this.exitGameSystemServer = exitGameSystemServer;

            // This subscription is made at injection time and StopMatch leaves it in place.
            // KillPlayer ignores calls when the state is not Started.
            exitGameSystemServer.OnPlayerExitGame += ExitGameSystemServer_OnPlayerExitGame;
        }

        public void StartMatch()
        {
            SubscribeOnPlayerConnectionHandlerServerEvents();
            SetCallbacks();
            brZoneManagerServer.Initialize();
            SendMatchStartedEvent();
            currentMatchState = MatchState.Started;
            // Runs after the state is set, so a match with no live real players goes straight to
            // StopMatch.
            CheckPlayersCount();
        }

        public void StopMatch()
        {
            UnsubscribeFromPlayerConnectionHandlerServerEvents();
            if (isCallbacksSeted)
            {
                playersContainer.OnPlayerRemoved -= PlayersContainer_OnPlayerRemoved;
                isCallbacksSeted = false;
            }

            brZoneManagerServer.Terminate();
            currentMatchState = MatchState.Stoped;
            OnMatchEnded?.Invoke();
        }

        public void KillPlayer(PlayerGameOverSignal signal)
        {
            ValdaliaPlayer player = signal.Player;
            if (player != null)
            {
                KillPlayer(player);
            }
        }

#region Intrnal Methods

        /// <summary>
        /// Flow: Started, then either PrepareToKillLastPlayer or PrepareToStop, then Stoped.
        /// </summary>
        private enum MatchState
        {
            None,
            Started,
            PrepareToKillLastPlayer,
            PrepareToStop,
            Stoped
        }

        private void KillPlayer(ValdaliaPlayer player)
        {
            // Deaths are ignored outside Started, so no new placements are sent while an end
            // coroutine is pending.
            if(currentMatchState == MatchState.Started)
            {
                if (!player.IsDead)
                {
                    // The live count is read before SendPlayerGameOver marks this player dead, and
                    // it becomes the place; with 5 alive, this player is ranked 5th.
                    int allAlivePlayersCount = playersContainer.GetAllAlivePlayersCount();
                    int score = GetPlayerScore(allAlivePlayersCount);
                    // A player with no connection, or a sole survivor, gets no result here;
                    // CheckMatchEnd then decides how the match ends.
                    if (allAlivePlayersCount != 1 && player.Connection != null)
                    {
                        SendPlayerGameOver(player, allAlivePlayersCount, score);
                    }
                }

                // Runs even when the player was already dead.
                CheckMatchEnd();
            }           
        }

        private void CheckPlayersCount()
        {
            // Only real players are counted, so a match with nothing but NPCs stops right away.
            int playersInGame = playersContainer.GetAllAliveRealPlayersCount();
            GameLogger.Log($"{Tag}, CheckPlayersCount: playersInGame <{playersInGame}>");
            if(playersInGame == 0)
            {
                StopMatch();
            }
        }

        private void SetCallbacks()
        {
            if (!isCallbacksSeted)
            {
                playersContainer.OnPlayerRemoved += PlayersContainer_OnPlayerRemoved;
                isCallbacksSeted = true;
            }
        }

        private void SendMatchStartedEvent()
        {
            LobbyStartMatch.Create().Send();
        }

        private void CheckMatchEnd()
        {
            int alivePlayersCount = playersContainer.GetAllAliveRealPlayersCount();
            int npcPlayersCount = playersContainer.GetNpcPlayersCount();
            if (currentMatchState == MatchState.Started)
            {
                // The last real player with no NPCs left becomes the winner. If no real player
                // remains, NPCs are killed after the stop delay and the match ends.
                if (alivePlayersCount == 1 && npcPlayersCount == 0)
                {
                    endMatchRoutine = KillLastPlayer();
                    StartCoroutine(endMatchRoutine);
                }
                else if (alivePlayersCount == 0)
                {
                    StartCoroutine(StopMatchAfterDelay(npcManager.KillAllNpcs));
                }
            }
            else
            {
                // If the last real player disappears while the winner coroutine is waiting, that
                // coroutine is cancelled and the plain stop delay starts instead. In PrepareToStop
                // nothing new is started.
                if (alivePlayersCount < 1)
                {
                    if (currentMatchState == MatchState.PrepareToKillLastPlayer)
                    {
                        if(endMatchRoutine != null)
                            StopCoroutine(endMatchRoutine);
                    }

                    if (currentMatchState == MatchState.PrepareToKillLastPlayer || currentMatchState == MatchState.Started)
                    {
                        StartCoroutine(StopMatchAfterDelay());
                    }                    
                }
            }
        }

        private IEnumerator StopMatchAfterDelay(Action beforeStopAction = null)
        {
            // Set before waiting, so checks made during the delay see PrepareToStop and do not
            // start another stop.
            currentMatchState = MatchState.PrepareToStop;
            yield return new WaitForSeconds(DelayBeforeStopMatch);

            // Runs just before StopMatch, e.g. to kill all NPCs.
            beforeStopAction?.Invoke();

            StopMatch();
        }

        private IEnumerator KillLastPlayer()
        {
            // Moving out of Started makes later KillPlayer calls no-ops while the winner is
            // pending.
            currentMatchState = MatchState.PrepareToKillLastPlayer;
            yield return new WaitForSeconds(DelayBeforeKillLastPlayer);

            ValdaliaPlayer lastPlayer = GetLastAlivePlayer();
            if (lastPlayer != null && lastPlayer.Connection != null)
            {
                SendPlayerGameOver(lastPlayer, 1, GetPlayerScore(1));
            }

            // Waits for the full stop delay after the winner is sent, so the match stops 2 + 10 =
            // 12 seconds after the winning condition was found.
            yield return StopMatchAfterDelay();
        }

        private void SendPlayerGameOver(ValdaliaPlayer player, int place, int score)
        {
            int playerId = player.UserData.Id;

            gameStatistics.SetPlayerPlace(playerId, place);
            gameStatistics.SetPlayerScore(playerId, score);
            // Every place except first marks the player dead; the winner stays alive.
            player.SetIsDead(!(place == 1));

            // The game-over event waits for the statistics upload callback and is sent whether or
            // not the upload succeeded.
            gameStatistics.SendPlayerStatisticToServer(playerId, (bool isSuccess) =>
            { 
                SendGameOverEvent(player, place, score); 
            });
        }

        private void SendGameOverEvent(ValdaliaPlayer player, int place, int score)
        {
            PlayerData playerData = player.PlayerData;
            BRPlayerGameOver eventGameOver = BRPlayerGameOver.Create(player.Connection);
            eventGameOver.Place = place;
            eventGameOver.IsDeadByPlayer = playerData.IsOtherPlayerAteYou;
            eventGameOver.PlayerKillerName = playerData.PlayerKillerName;
            eventGameOver.TotalPlayersInGame = gameStatistics.GetTotalPlayersInGame();
            eventGameOver.Score = score;
            eventGameOver.Send();
        }

        private ValdaliaPlayer GetLastAlivePlayer()
        {
            // Returns the first real player not flagged dead, read after the 2-second delay.
            foreach(ValdaliaPlayer player in playersContainer.GetRealPlayers())
            {
                if (!player.IsDead)
                {
                    return player;
                }
            }

            return null;
        }

        private int GetPlayerScore(int place)
        {
            int totalPlayers = gameStatistics.GetTotalPlayersInGame();
            // Score uses integer division of MaxScoreForGame by the total player count, times the
            // place counted from the bottom, plus a bonus for first place. E.g. max 1000, total 8,
            // place 3: 1000 / 8 = 125, inverted place 8 - 3 + 1 = 6, so the score is 750. Place 1
            // gets 125 * 8 = 1000 plus the bonus.
            int additionScore = (place == 1) ? brMatchSettings.AdditionScoreForFirstPlace : 0;
            int invertPlace = totalPlayers - place + 1;
            return brMatchSettings.MaxScoreForGame / totalPlayers * invertPlace + additionScore;
        }

        private void SubscribeOnPlayerConnectionHandlerServerEvents()
        {
            playerConnectionHandlerServer.OnPlayerReconnected += PlayerConnectionHandlerServer_OnPlayerReconnected;
        }

        private void UnsubscribeFromPlayerConnectionHandlerServerEvents()
        {
            playerConnectionHandlerServer.OnPlayerReconnected -= PlayerConnectionHandlerServer_OnPlayerReconnected;
        }
#endregion

#region Callbacks
        private void PlayersContainer_OnPlayerRemoved(ValdaliaPlayer player)
        {
            CheckMatchEnd();
        }

        private void PlayerConnectionHandlerServer_OnPlayerReconnected(BoltConnection connection)
        {
            ValdaliaPlayer player = connection.GetPlayer();
            // A reconnecting player with no bodies left has already been eliminated, so the stored
            // place and score are sent again.
            if (player != null && player.PlayerBodyContainer.BodyCount == 0)
            {
                int playerId = player.UserData.Id;
                int place = gameStatistics.GetPlayerPlace(playerId);
                int score = gameStatistics.GetPlayerScore(playerId);
                SendGameOverEvent(player, place, score);
            }
        }

        private void ExitGameSystemServer_OnPlayerExitGame(BoltConnection boltConnection, DisconnectionStatus disconnectionStatus)
        {
            // Only a player's own leave counts as a kill; other statuses leave the player in the
            // match.
            if (disconnectionStatus == DisconnectionStatus.PlayerLeaveGame)
            {
                ValdaliaPlayer player = boltConnection.GetPlayer();
                if (player != null)
                {
                    KillPlayer(player);
                }
            }
        }
#endregion
    }
}
