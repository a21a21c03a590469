// Stand-in for the MRGS game-services SDK: service start/stop and users, kept in memory and logged.
using System.Collections.Generic;
using UnityEngine;

namespace MRGS
{
    public interface IMRGSServerDataDelegate
    {
        void loadServerDataDidFinished(string jsonString);
    }

    public class MRGService
    {
        private static readonly MRGService instance = new MRGService();

        public static MRGService getInstance() => instance;

        public void init(IMRGSServerDataDelegate serverDataDelegate, string appId, string secret)
        {
            Debug.Log("[MRGS] init " + appId);
        }

        public void onStart()
        {
            Debug.Log("[MRGS] start");
        }

        public void onStop()
        {
            Debug.Log("[MRGS] stop");
        }
    }

    public class MRGSUsers
    {
        public class MRGSUser
        {
            public string UserId { get; internal set; }
        }

        private static readonly MRGSUsers instance = new MRGSUsers();
        private readonly List<MRGSUser> users = new List<MRGSUser>();

        public static MRGSUsers getInstance() => instance;

        public List<MRGSUser> getAllUsers() => new List<MRGSUser>(users);

        public void registerUserWithId(string userId)
        {
            if (users.Exists(u => u.UserId == userId))
                return;
            users.Add(new MRGSUser { UserId = userId });
            Debug.Log("[MRGS] registered user " + userId);
        }

        public bool authorizeUserWithId(string userId)
        {
            var known = users.Exists(u => u.UserId == userId);
            Debug.Log($"[MRGS] authorize user {userId}: {(known ? "authorized" : "unknown user")}");
            return known;
        }
    }
}
