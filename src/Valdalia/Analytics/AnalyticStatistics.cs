/*
 * Holds the in-memory analytics state for the current run: search and match flags with their start
 * times, player mass, session figures, battle-royale zone, ping and frame rate. Callers push
 * values through the setters, and other analytics classes read the properties. Several setters
 * filter their input or only move a value one way, so the reset methods have to run before a fresh
 * range is tracked. Nothing here is persisted.
 */
using UnityEngine;

namespace Valdalia.Analytics
{
    public class AnalyticStatistics : IAnalyticStatistics
    {
        public string MatchId { get; private set; }
        public bool IsGameSearching { get; private set; }
        public bool IsGameRunning { get; private set; }
        public float StartSearchingGameTime { get; private set; }
        public float StartGameTime { get; private set; }
        public float CurrentPlayerMass { get; private set; }
        public float MaxPlayerMass { get; private set; }
        public int AppOpenedNumber { get; private set; }
        public float AppOpenedTime { get; private set; }
        public int NumberOfPlayedGamesInARow { get; private set; }
        public int BRZoneNumber { get; private set; }
        public float AveragePing { get; private set; }
        public float MinPing { get; private set; }
        public float MaxPing { get; private set; }
        public int AverageFps { get; private set; }
        public int MinFps { get; private set; }
        public int MaxFps { get; private set; }

        /// <summary>
        /// Marks searching as active and records its start time. The flag stays true until
        /// StopSearchingGame, so the search and game flags can both be true at once.
        /// </summary>
        public void StartSearchingGame(float startSearchingGameTime)
        {
            StartSearchingGameTime = startSearchingGameTime;
            IsGameSearching = true;
        }

        public void StopSearchingGame()
        {
            IsGameSearching = false;
        }

        public void SetMatchId(string matchId)
        {
            MatchId = matchId;
        }

        public void ResetMatchId()
        {
            MatchId = string.Empty;
        }

        public void StartGame(float startGameTime)
        {
            StartGameTime = startGameTime;
            IsGameRunning = true;
        }

        /// <summary>
        /// Clears mass at game end so the next game's maximum starts from 0. Match id and zone
        /// number are not touched here and have their own resets.
        /// </summary>
        public void StopGame()
        {
            IsGameRunning = false;
            CurrentPlayerMass = 0f;
            MaxPlayerMass = 0f;
        }

        /// <summary>
        /// Zero or negative masses are ignored. The maximum only grows: 10, then 25, then 15 leaves
        /// Current at 15 and Max at 25.
        /// </summary>
        public void SetPlayerMass(float mass)
        {
            if (mass > 0)
            {
                CurrentPlayerMass = mass;

                if (CurrentPlayerMass > MaxPlayerMass)
                {
                    MaxPlayerMass = CurrentPlayerMass;
                }
            }
        }

        public void SetAppOpenedNumber(int appOpenedNumber)
        {
            AppOpenedNumber = appOpenedNumber;
        }

        public void SetAppOpenedTime(float appOpenedTime)
        {
            AppOpenedTime = appOpenedTime;
        }

        public void IncrementNumberOfPlayedGamesInARow()
        {
            NumberOfPlayedGamesInARow++;
        }

        public void ResetNumberOfPlayedGamesInARow()
        {
            NumberOfPlayedGamesInARow = 0;
        }

        /// <summary>
        /// Only positive zone numbers are stored, so 0 or less keeps the previous zone.
        /// </summary>
        public void SetBRZoneNumber(int zoneNumber)
        {
            if (zoneNumber > 0)
            {
                BRZoneNumber = zoneNumber;
            }
        }

        public void ResetBRZoneNumber()
        {
            BRZoneNumber = 0;
        }

        public void SetAveragePing(float averagePing)
        {
            AveragePing = averagePing;
        }

        /// <summary>
        /// Keeps the smallest value seen. MinPing starts at 0 until ResetPingValues sets it to
        /// float.MaxValue, so that reset must run first; after it, 80 then 60 gives 60, and a later
        /// 90 is ignored.
        /// </summary>
        public void SetMinPing(float minPing)
        {
            if (minPing < MinPing)
            {
                MinPing = minPing;
            }
        }

        public void SetMaxPing(float maxPing)
        {
            if (maxPing > MaxPing)
            {
                MaxPing = maxPing;
            }
        }

        /// <summary>
        /// MinPing goes to float.MaxValue so that the first real sample always replaces it. MaxPing
        /// goes to 0 so that any positive sample beats it.
        /// </summary>
        public void ResetPingValues()
        {
            AveragePing = 0f;
            MinPing = float.MaxValue;
            MaxPing = 0f;
        }

        public void SetAverageFps(int averageFps)
        {
            AverageFps = averageFps;
        }

        /// <summary>
        /// Follows the same rule as SetMinPing: the reset must run first, because MinFps otherwise
        /// starts at 0 and no positive frame rate can lower it.
        /// </summary>
        public void SetMinFps(int minFps)
        {
            if (minFps < MinFps)
            {
                MinFps = minFps;
            }
        }

        public void SetMaxFps(int maxFps)
        {
            if (maxFps > MaxFps)
            {
                MaxFps = maxFps;
            }
        }

        /// <summary>
        /// int.MaxValue and 0 make the first sample become both the minimum and the maximum.
        /// </summary>
        public void ResetFpsValues()
        {
            AverageFps = 0;
            MinFps = int.MaxValue;
            MaxFps = 0;
        }

    }
}
