// Stand-in for the Unity engine: Social, whose local user is never signed in here.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        private sealed class LocalUser : ILocalUser
        {
            public string userName => "";
            public string id => "";
            public bool authenticated => false;

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Social] not signed in");
                callback?.Invoke(false);
            }
        }
    }
}
