/*
 * Counts the games played in this server session and sets IsNeedShutdown once the count reaches
 * the configured NumberOfGamesAfterShutdown; the flag is never cleared.
 */
using Valdalia.Settings;

namespace Valdalia
{
    public class SessionGameCounterServer : ISessionGameCounterServer
    {
        public bool IsNeedShutdown { get; private set; }

        private readonly SessionGameCounterSettings sessionGameCounterSettings;

        private int numberOfGamePlayed;

        public SessionGameCounterServer(SessionGameCounterSettings sessionGameCounterSettings)
        {
            this.sessionGameCounterSettings = sessionGameCounterSettings;
        }

        public void IncrementNumberOfGamePlayed()
        {
            numberOfGamePlayed++;
            // For example, with a setting of 3 the third call sets the flag, and with a setting of
            // 0 the first call sets it.
            if (numberOfGamePlayed >= sessionGameCounterSettings.NumberOfGamesAfterShutdown)
            {
                IsNeedShutdown = true;
            }
        }
    }
}
