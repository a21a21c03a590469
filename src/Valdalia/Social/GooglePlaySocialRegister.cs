using System;

namespace Valdalia.Social
{
    /// <summary>
    /// Google Play Games sign-in through the active social platform's local user. The sign-in result
    /// arrives on OnSignInSuccess.
    /// </summary>
    public class GooglePlaySocialRegister : ISocialRegister
    {
        private const string Tag = "GooglePlaySocialRegister";

        public event Action<bool> OnSignInSuccess;

        public event Action OnSignOut;

        public bool IsUserAuthenticated()
        {
            return UnityEngine.Social.localUser.authenticated;
        }

        public void SignIn()
        {
            UnityEngine.Social.localUser.Authenticate(SignInCallback);
        }

        public void SignOut()
        {
            GameLogger.Log($"{Tag}, SignOut");
            OnSignOut?.Invoke();
        }

        private void SignInCallback(bool isSuccess)
        {
            GameLogger.Log($"{Tag}, SignIn: {(isSuccess ? "signed in" : "not signed in")}");
            OnSignInSuccess?.Invoke(isSuccess);
        }
    }
}
