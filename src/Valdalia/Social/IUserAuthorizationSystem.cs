/*
 * Authorizes the user and raises an event once authorization data is saved.
 */
using System;

namespace Valdalia.Social
{
    public interface IUserAuthorizationSystem
    {
        event Action OnAuthorizationDataSaved;
        void Authorize();
    }
}
