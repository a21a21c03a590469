/*
 * Social sign-in: checks authentication, signs in or out, and raises sign-in (with a bool) and
 * sign-out events.
 */
using System;

namespace Valdalia.Social
{
    public interface ISocialRegister
    {
        event Action<bool> OnSignInSuccess;
        
        event Action OnSignOut;

        bool IsUserAuthenticated();

        void SignIn();
		
        void SignOut();
    }
}
