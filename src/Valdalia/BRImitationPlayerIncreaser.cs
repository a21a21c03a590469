/*
 * Produces a growing imitation player count. Start rolls a random initial count and interval. Each
 * frame, Zenject's Tick adds one player whenever the accumulated time passes the current random
 * interval, then rolls a new interval, until the match maximum is reached. Each increase is
 * reported through OnPlayersCountUpdated. Stop only clears the started flag, so a later Start
 * rolls a fresh count and interval but keeps the accumulated time.
 */
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia {
    public class BRImitationPlayerIncreaser : ITickable {
        private float updatePlayerTime;
        
        private readonly BRImitationPlayersConnectionSettings imitationPlayersConnectionSettings;
        
        private int maxPlayers;
        private int currentPlayersCount;
        private float currentTime;

        private bool isStarted;

        public System.Action<int> OnPlayersCountUpdated;

        public BRImitationPlayerIncreaser(BRImitationPlayersConnectionSettings imitationPlayersConnectionSettings,
            BRMatchSettings matchSettings) {
            this.imitationPlayersConnectionSettings = imitationPlayersConnectionSettings;
            maxPlayers = matchSettings.MaxPlayerCount;
        }

        /// <summary>
        /// Start does not raise OnPlayersCountUpdated. Callers who need the initial count call
        /// UpdatePlayersCount themselves. A started increaser keeps its count.
        /// </summary>
        public void Start() {
            if (isStarted) {
                return;
            }

            currentPlayersCount = GetRandomStartPlayers();
            updatePlayerTime = GetRandomUpdateTime();
            isStarted = true;
        }

        public void Stop() {
            isStarted = false;
        }
        
        public void Tick () {
            if (isStarted) {
                // Once the maximum is reached, time stops accumulating and no further events fire.
                if (currentPlayersCount < maxPlayers) {
                    // Example: with an interval of 2, time builds up frame by frame. When it goes
                    // above 2 it resets to 0, a new interval is rolled and the count rises by one.
                    // Time is added after the check, so each step lasts at least one frame beyond
                    // the interval.
                    if (currentTime > updatePlayerTime) {
                        currentTime = 0;
                        updatePlayerTime = GetRandomUpdateTime();
                        currentPlayersCount++;
                        UpdatePlayersCount();
                    }
                
                    currentTime += Time.deltaTime;
                }
            }
        }

        public void UpdatePlayersCount() {
            OnPlayersCountUpdated?.Invoke(currentPlayersCount);
        }

        private float GetRandomUpdateTime() {
            return Random.Range(imitationPlayersConnectionSettings.MinTimeUpdatePlayersCount,
                imitationPlayersConnectionSettings.MaxTimeUpdatePlayersCount);
        }

        /// <summary>
        /// Unity's int Random.Range excludes its maximum, so MaxStartPlayersCount itself is never
        /// chosen. The float overload above includes both ends.
        /// </summary>
        private int GetRandomStartPlayers() {
            return Random.Range(imitationPlayersConnectionSettings.MinStartPlayersCount,
                imitationPlayersConnectionSettings.MaxStartPlayersCount);
        }
    }
}
