/*
 * Runs the server-side lobby that gathers connections before a battle-royale match and decides
 * when the match starts. CreateMatch clears the lobby, subscribes to connection events and
 * imitation-count updates, and enters WaitingPlayers. When MinPlayerCount is reached, a
 * force-start timer begins (WaitingCountdown). The countdown starts when that timer expires or
 * when PlayersCountToStartMatch is reached, whichever comes first. The countdown broadcasts its
 * length, raises OnMatchIsFull shortly before the end, then ticks once per second until StartMatch
 * raises OnMatchStarted and calls Terminate. Terminate unsubscribes, stops coroutines and clears
 * the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class BRMatchLauncher : MonoBehaviour
    {
        private const string Tag = nameof(BRMatchLauncher);

        public enum State
        {
            Disabled = 0,
            WaitingPlayers = 1,
            WaitingCountdown = 2,
            Countdown = 3,
            Started = 4
        }

        public event Action OnMatchIsFull;
        public event Action OnMatchStarted;

        /// <summary>
        /// Backed by a HashSet, so a connection that reconnects with the same object is counted
        /// once.
        /// </summary>
        public int ConnectedPlayersCount => connectedClient.Count;
        public int MaxPlayersCount => brMatchSettings.MaxPlayerCount;
        public State CurrentState { get; private set; }

        /// <summary>
        /// Seconds left in the running countdown, kept so that a player joining mid-countdown can
        /// be sent the current value.
        /// </summary>
        private int currentCountdownTime;
        /// <summary>
        /// Lets Terminate skip unsubscribing when CreateMatch never ran, and makes a second
        /// Terminate harmless.
        /// </summary>
        private bool isCallbacksSeted;
        /// <summary>
        /// Kept so the force-start timer can be cancelled when the lobby fills early or drops below
        /// the minimum.
        /// </summary>
        private IEnumerator forceStartGameTimer;
        private IEnumerator countdownTimer;
        private readonly HashSet<BoltConnection> connectedClient = new HashSet<BoltConnection>();

        private IPlayerConnectionHandlerServer playerConnectionHandlerServer;
        private BRImitationPlayerIncreaser imitationPlayerIncreaser;
        private BRMatchSettings brMatchSettings;
 
        [Inject]
        public void Construct(
            BRMatchSettings brMatchSettings,
            IPlayerConnectionHandlerServer playerConnectionHandlerServer,
            BRImitationPlayerIncreaser imitationPlayerIncreaser)
        {
            this.brMatchSettings = brMatchSettings;
            this.playerConnectionHandlerServer = playerConnectionHandlerServer;
            this.imitationPlayerIncreaser = imitationPlayerIncreaser;
        }

        /// <summary>
        /// Pair each call with Terminate, which removes the subscriptions made here.
        /// </summary>
        public void CreateMatch()
        {
            connectedClient.Clear();
            
            SetupCallbacks();

            SetState(State.WaitingPlayers);
        }

        /// <summary>
        /// StopAllCoroutines halts the countdown coroutines running on this component, so none of
        /// them can call StartMatch after shutdown.
        /// </summary>
        public void Terminate()
        {
            SetState(State.Disabled);
            
            StopAllCoroutines();
            
            imitationPlayerIncreaser.Stop();
            
            connectedClient.Clear();

            if (isCallbacksSeted)
            {
                playerConnectionHandlerServer.OnPlayerConnected -= OnPlayerConnected;
                playerConnectionHandlerServer.OnPlayerReconnected -= OnPlayerConnected;
                playerConnectionHandlerServer.OnPlayerDisconnected -= OnPlayerDisconnected;
                
                imitationPlayerIncreaser.OnPlayersCountUpdated -= SayPlayerReadyNumberToClients;

                isCallbacksSeted = false;
            }
        }

        private void SetupCallbacks()
        {
            playerConnectionHandlerServer.OnPlayerConnected += OnPlayerConnected;
            playerConnectionHandlerServer.OnPlayerReconnected += OnPlayerConnected;
            playerConnectionHandlerServer.OnPlayerDisconnected += OnPlayerDisconnected;
            
            imitationPlayerIncreaser.OnPlayersCountUpdated += SayPlayerReadyNumberToClients;

            isCallbacksSeted = true;
        }

        /// <summary>
        /// Reconnections are routed here too, so a returning player takes the same path as a new
        /// one.
        /// </summary>
        private void OnPlayerConnected(BoltConnection connection)
        {
            GameLogger.Log($"{Tag}, OnPlayerConnected connection <{connection}> ConnectedPlayersCount <{ConnectedPlayersCount}> CurrentState <{CurrentState}>");
            
            // Adding a connection that is already in the set changes nothing, so the count does
            // not grow on reconnect.
            connectedClient.Add(connection);

            // The imitation increaser starts with the first real player and is stopped again if
            // the lobby drops below the minimum; the next join starts it again, and a running one
            // keeps its count.
            imitationPlayerIncreaser.Start();

            imitationPlayerIncreaser.UpdatePlayersCount();

            // The equality check fires only on the join that reaches exactly MinPlayerCount, so
            // the force-start timer starts once; with MinPlayerCount 2, the second join starts it.
            if (CurrentState == State.WaitingPlayers && ConnectedPlayersCount == brMatchSettings.MinPlayerCount)
            {
                StartTimerToForceStart();
            }

            // If MinPlayerCount equals PlayersCountToStartMatch, the block above has just set
            // WaitingCountdown, so the same join stops the force timer and starts the countdown at
            // once. The return skips the targeted send because StartCountdownTimer has already
            // broadcast the time.
            if (CurrentState == State.WaitingCountdown && ConnectedPlayersCount == brMatchSettings.PlayersCountToStartMatch)
            {
                StopTimerToForceStart();
                StartCountdownTimer();
                return;
            }

            // A late joiner receives only the remaining seconds, addressed to their own
            // connection.
            if (CurrentState == State.Countdown)
            {
                SendCountdownEvent(currentCountdownTime, connection);
            }
        }

        /// <summary>
        /// Connections that were never added, or that were already removed, are ignored.
        /// </summary>
        private void OnPlayerDisconnected(BoltConnection connection)
        {
            GameLogger.Log($"{Tag}, OnPlayerDisconnected connection <{connection}> ConnectedPlayersCount <{ConnectedPlayersCount}> CurrentState <{CurrentState}> " +
                     $"connectedClient.Contains <{connectedClient.Contains(connection)}>");

            if (!connectedClient.Contains(connection))
            {
                return;
            }

            GameLogger.Log($"{Tag}, OnPlayerDisconnected: Perform disconnection actions for connection <{connection}>");
            
            connectedClient.Remove(connection);

            // Only the force-start wait is cancelled when players leave. Once the countdown runs,
            // a falling count no longer stops the match. With MinPlayerCount 2, dropping from 2 to
            // 1 returns the lobby to WaitingPlayers.
            if (CurrentState == State.WaitingCountdown && ConnectedPlayersCount < brMatchSettings.MinPlayerCount)
            {
                StopTimerToForceStart();
                
                imitationPlayerIncreaser.Stop();

                SetState(State.WaitingPlayers);
            }
        }

        /// <summary>
        /// When TimeToForceStart elapses, the countdown begins whatever the player count is by
        /// then.
        /// </summary>
        private void StartTimerToForceStart()
        {
            SetState(State.WaitingCountdown);

            forceStartGameTimer = this.StartTimer(brMatchSettings.TimeToForceStart, StartCountdownTimer);
        }

        /// <summary>
        /// Called only while in WaitingCountdown, a state that only StartTimerToForceStart sets, so
        /// forceStartGameTimer has been assigned.
        /// </summary>
        private void StopTimerToForceStart()
        {
            StopCoroutine(forceStartGameTimer);
        }

        /// <summary>
        /// With CountdownTime 10 and SubtrahendTimeToConnection 3, OnMatchIsFull fires after 7 s
        /// and StartMatch after about 10 s.
        /// </summary>
        private void StartCountdownTimer()
        {
            SetState(State.Countdown);

            SendCountdownEvent(brMatchSettings.CountdownTime);

            var delay = brMatchSettings.CountdownTime - brMatchSettings.SubtrahendTimeToConnection;

            this.StartTimer(delay, CloseConnectionToJoin);

            countdownTimer = CountdownTimer(brMatchSettings.CountdownTime, StartMatch);

            StartCoroutine(countdownTimer);
        }

        /// <summary>
        /// Subscribers to OnMatchStarted see the Started state; the Terminate call that follows
        /// leaves the state at Disabled.
        /// </summary>
        private void StartMatch()
        {
            SetState(State.Started);
            
            OnMatchStarted?.Invoke();

            Terminate();
        }

        /// <summary>
        /// Without a connection the event is created with its default targets and serves as the
        /// lobby-wide broadcast; with a connection it is addressed to that connection only.
        /// </summary>
        private void SendCountdownEvent(int countdownTime, BoltConnection connection = null)
        {
            var countdownEvent = connection == null
                ? LobbyStartCountdown.Create()
                : LobbyStartCountdown.Create(connection);

            countdownEvent.Time = countdownTime;

            countdownEvent.Send();
        }

        private void CloseConnectionToJoin()
        {
            OnMatchIsFull?.Invoke();
        }
        
        /// <summary>
        /// Every request is logged, including one that repeats the current state.
        /// </summary>
        private void SetState(State state)
        {
            GameLogger.Log($"{Tag}: CurrentState <{CurrentState}>");
            GameLogger.Log($"{Tag}: NewState <{state}>");
            
            if (CurrentState != state)
            {
                CurrentState = state;
            }
        }

        /// <summary>
        /// With time 10 there are ten one-second waits, currentCountdownTime steps 10 down to 0,
        /// and the callback runs after about 10 s. A time of 0 or less invokes the callback
        /// immediately. One WaitForSeconds instance is reused for every step.
        /// </summary>
        private IEnumerator CountdownTimer(int time, System.Action callback)
        {
            currentCountdownTime = time;
            var secondDelay = new UnityEngine.WaitForSeconds(1);

            while (currentCountdownTime > 0)
            {
                yield return secondDelay;

                currentCountdownTime -= 1;
            }
            
            callback?.Invoke();
        }
        
        /// <summary>
        /// Forwards each imitation player-count update to the clients as a ready-player count.
        /// </summary>
        private void SayPlayerReadyNumberToClients(int count)
        {
            var sendEvent = BRServerUpdatePlayersReady.Create();
            sendEvent.PlayerReadyCount = count;
            sendEvent.Send();
        }
    }
}
