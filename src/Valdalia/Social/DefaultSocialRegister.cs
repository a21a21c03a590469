using System;

namespace Valdalia.Social
{
    /// <summary>
    /// Social register for platforms without a social sign-in: the player is never authenticated,
    /// so the authorization system keeps the guest profile.
    /// </summary>
    public class DefaultSocialRegister : ISocialRegister
    {
        private const string Tag = "DefaultSocialRegister";

        public event Action<bool> OnSignInSuccess;

        public event Action OnSignOut;

        public bool IsUserAuthenticated()
        {
            return false;
        }

        public void SignIn()
        {
            GameLogger.Log($"{Tag}, SignIn: no social platform here, not signed in");
            OnSignInSuccess?.Invoke(false);
        }

        /// <summary>
        /// Nobody is signed in, so OnSignOut is not raised: raising it would make the authorization
        /// system generate a new guest profile.
        /// </summary>
        public void SignOut()
        {
            GameLogger.Log($"{Tag}, SignOut: no social platform here, nothing to sign out");
        }
    }
}
