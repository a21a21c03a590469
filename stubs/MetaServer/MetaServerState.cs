// Stand-in for the game's meta server: the users it keeps, their achievements, bonuses, match results and counters.
using System;
using System.Collections.Generic;

namespace MetaServerStandIn
{
    internal sealed class MetaServerState
    {
        public Dictionary<string, User> Users = new Dictionary<string, User>();
        public int GuestCount;
    }

    internal sealed class User
    {
        public string Name;
        public List<Achievement> Achievements = new List<Achievement>();
        public List<Bonus> Bonuses = new List<Bonus>();
        public List<MatchResult> Matches = new List<MatchResult>();
        public int AppOpenCount;
        public int AdLevel;
    }

    internal sealed class Achievement
    {
        public int Id;
        public int CurrentProgress;
        public int TargetProgress;
        public bool IsEnabled;
        public bool IsHidden;
    }

    internal sealed class Bonus
    {
        public int Id;
        public int LeftPlayCount;
    }

    internal sealed class MatchResult
    {
        public string MatchId;
        public int Score;
        public int Place;
        public DateTime Time;
    }

    internal sealed class Seed
    {
        public List<Achievement> Achievements = new List<Achievement>();
        public List<Bonus> Bonuses = new List<Bonus>();
    }

    internal sealed class Settings
    {
        public string HeaderKey;
        public string HeaderToken;
        public string ClientVersion;
        public string ServerVersion;
        public string[] StagedVersions = Array.Empty<string>();
    }
}
