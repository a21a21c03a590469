/*
 * Relays gameplay network events received on a client to static C# events: drop alerts,
 * leaderboard updates, effect activation and damage signals. Bolt creates this listener only in
 * client mode and calls the OnEvent overload matching each received event. Every override copies
 * or converts the event's fields and raises the matching static event if anyone has subscribed.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia.Networking
{
    [BoltGlobalBehaviour(BoltNetworkModes.Client)]
    public class GameCallbacksClient : GlobalEventListener
    {
        /// <summary>
        /// Argument order: alert position, time, radius, then drop position.
        /// </summary>
        public static event Action<Vector2, float, float, Vector2> OnDropAlertEvent;

        public static event Action<float, BoltEntity> OnDropStartOpenningEvent;

        public static event Action<BoltEntity> OnDropStopOpenningEvent;

        public static event Action<LeaderboardUpdateEventArgs> OnLeaderboardUpdateEvent;

        public static event Action<int, bool> OnServerActivateEffect;

        public static event Action OnStartDamageSignalization;

        public static event Action OnStopDamageSignalization;

        public static event Action OnApplySingleDamageSignalization;

        public override void OnEvent(DropAlertEvent evnt)
        {
            OnDropAlertEvent?.Invoke(evnt.Position, evnt.Time, evnt.Radius, evnt.DropPosition);
        }

        public override void OnEvent(DropStartOpenningEvent evnt)
        {
            OnDropStartOpenningEvent?.Invoke(evnt.OpenTime, evnt.DropEntity);
        }

        public override void OnEvent(DropStopOpenningEvent evnt)
        {
            OnDropStopOpenningEvent?.Invoke(evnt.Entity);
        }

        public override void OnEvent(LeaderboardUpdateEvent evnt)
        {
            // The four fixed leaderboard slots become parallel arrays, so index 0 of names, scores
            // and ids describes the first entry and index 3 the fourth.
            var names = new string[] {evnt.FirstName, evnt.SecondName, evnt.ThirdName, evnt.FourthName};
            var scores = new float[] {evnt.FirstScore, evnt.SecondScore, evnt.ThirdScore, evnt.FourthScore};
            var ids = new int[] {evnt.FirstId, evnt.SecondId, evnt.ThirdId, evnt.FourthId};

            var eventArgs = new LeaderboardUpdateEventArgs(names, scores, ids, evnt.TotalPlayersCount);

            OnLeaderboardUpdateEvent?.Invoke(eventArgs);
        }

        public override void OnEvent(OnServerActivateEffect evnt)
        {
            // The effect flag arrives as a number, and any non-zero value means active.
            bool isEffectActive = evnt.IsEffectActive != 0;
            OnServerActivateEffect?.Invoke(evnt.EffectLocalId, isEffectActive);
        }

        /// <summary>
        /// The three damage signalization events carry no data and only relay the notification.
        /// </summary>
        public override void OnEvent(ApplySingleDamageSignalization evnt)
        {
            OnApplySingleDamageSignalization?.Invoke();
        }

        public override void OnEvent(StopDamageSignalization evnt)
        {
            OnStopDamageSignalization?.Invoke();
        }

        public override void OnEvent(StartDamageSignalization evnt)
        {
            OnStartDamageSignalization?.Invoke();
        }
    }
}
