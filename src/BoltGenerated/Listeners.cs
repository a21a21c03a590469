/*
 * Bolt hands each received event to a listener's Dispatch, which switches on the event's runtime
 * type and calls the matching virtual OnEvent overload. A game script subclasses one of the three
 * listeners and overrides only the overloads it needs. The global listener covers the lobby, zone,
 * drop, leaderboard, effect, damage and client-input events. Each entity listener covers one
 * entity event. An event type with no case in a listener's switch is dropped without error.
 */
namespace Bolt
{
    /// <summary>The game's generated listener: one OnEvent overload per global event.</summary>
    public class GlobalEventListener : BoltInternal.GlobalEventListenerBase
    {
        /// <summary>
        /// Each overload is empty by default, so an event that a subclass does not override is
        /// ignored.
        /// </summary>
        public virtual void OnEvent(LobbyStartMatch evnt) { }

        public virtual void OnEvent(LobbyStartCountdown evnt) { }

        public virtual void OnEvent(BRServerUpdatePlayersReady evnt) { }

        public virtual void OnEvent(BRPlayerGameOver evnt) { }

        public virtual void OnEvent(OnServerInitializedBRZoneManager evnt) { }

        public virtual void OnEvent(OnServerSetWaitingForZoneMovingState evnt) { }

        public virtual void OnEvent(OnServerSetMovingZoneState evnt) { }

        public virtual void OnEvent(OnServerSetBRZoneForReconnectedPlayer evnt) { }

        public virtual void OnEvent(OnClientPressedSplitButton evnt) { }

        public virtual void OnEvent(OnClientUsedItem evnt) { }

        public virtual void OnEvent(OnClientUsedBufferItem evnt) { }

        public virtual void OnEvent(ClientLeaveGame evnt) { }

        public virtual void OnEvent(ClientCameraParametersEvent evnt) { }

        public virtual void OnEvent(DropAlertEvent evnt) { }

        public virtual void OnEvent(DropStartOpenningEvent evnt) { }

        public virtual void OnEvent(DropStopOpenningEvent evnt) { }

        public virtual void OnEvent(LeaderboardUpdateEvent evnt) { }

        public virtual void OnEvent(OnServerActivateEffect evnt) { }

        public virtual void OnEvent(ApplySingleDamageSignalization evnt) { }

        public virtual void OnEvent(StartDamageSignalization evnt) { }

        public virtual void OnEvent(StopDamageSignalization evnt) { }

        /// <summary>
        /// The typed pattern variable makes each call bind at compile time to the overload for that
        /// exact event type. The event classes all derive straight from Event, so at most one case
        /// can match and the order of the cases does not matter. A new global event needs both an
        /// overload and a case here, or its handlers never run.
        /// </summary>
        protected override void Dispatch(Event evnt)
        {
            switch (evnt)
            {
                // For example, a LobbyStartCountdown received with Time 5 reaches the
                // OnEvent(LobbyStartCountdown) override, which reads evnt.Time.
                case LobbyStartMatch e:
                    OnEvent(e);
                    break;
                case LobbyStartCountdown e:
                    OnEvent(e);
                    break;
                case BRServerUpdatePlayersReady e:
                    OnEvent(e);
                    break;
                case BRPlayerGameOver e:
                    OnEvent(e);
                    break;
                case OnServerInitializedBRZoneManager e:
                    OnEvent(e);
                    break;
                case OnServerSetWaitingForZoneMovingState e:
                    OnEvent(e);
                    break;
                case OnServerSetMovingZoneState e:
                    OnEvent(e);
                    break;
                case OnServerSetBRZoneForReconnectedPlayer e:
                    OnEvent(e);
                    break;
                case OnClientPressedSplitButton e:
                    OnEvent(e);
                    break;
                case OnClientUsedItem e:
                    OnEvent(e);
                    break;
                case OnClientUsedBufferItem e:
                    OnEvent(e);
                    break;
                case ClientLeaveGame e:
                    OnEvent(e);
                    break;
                case ClientCameraParametersEvent e:
                    OnEvent(e);
                    break;
                case DropAlertEvent e:
                    OnEvent(e);
                    break;
                case DropStartOpenningEvent e:
                    OnEvent(e);
                    break;
                case DropStopOpenningEvent e:
                    OnEvent(e);
                    break;
                case LeaderboardUpdateEvent e:
                    OnEvent(e);
                    break;
                case OnServerActivateEffect e:
                    OnEvent(e);
                    break;
                case ApplySingleDamageSignalization e:
                    OnEvent(e);
                    break;
                case StartDamageSignalization e:
                    OnEvent(e);
                    break;
                case StopDamageSignalization e:
                    OnEvent(e);
                    break;
            }
        }
    }

    /// <summary>An entity script that gets the game's entity events.</summary>
    public class EntityEventListener : EntityBehaviour
    {
        /// <summary>
        /// The non-generic listener dispatches only OnPlayAudioEvent. A script derived from it
        /// never receives OnBodyKilled.
        /// </summary>
        public virtual void OnEvent(OnPlayAudioEvent evnt) { }

        protected override void Dispatch(Event evnt)
        {
            switch (evnt)
            {
                case OnPlayAudioEvent e:
                    OnEvent(e);
                    break;
            }
        }
    }

    /// <summary>
    /// The generic listener gives a script its typed state and dispatches only OnBodyKilled. A
    /// script derived from it never receives OnPlayAudioEvent.
    /// </summary>
    public class EntityEventListener<TState> : EntityBehaviour<TState> where TState : IState
    {
        public virtual void OnEvent(OnBodyKilled evnt) { }

        protected override void Dispatch(Event evnt)
        {
            switch (evnt)
            {
                case OnBodyKilled e:
                    OnEvent(e);
                    break;
            }
        }
    }
}
