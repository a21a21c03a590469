/*
 * Connects the game's user identity to the MRGS service. Awake initialises the service with the
 * app credentials and a delegate that logs whatever server data arrives. Focus changes start and
 * stop the service session. Each time the injected authorization system reports saved data, the
 * current social id is authorised with MRGS, and it is registered first if MRGS does not yet list
 * it. The authorization subscription lives between OnEnable and OnDisable, so Construct must have
 * run before the object is enabled.
 */
using UnityEngine;
using Zenject;
using Valdalia.Social;
using MRGS;

namespace Valdalia.MRGServices
{
    public class MRGSManager : MonoBehaviour, IMRGSManager
    {
        #region Settigs
        private const string AppId = "YOUR_MRGS_APP_ID";
        private const string Secret = "YOUR_MRGS_SECRET";
        #endregion

        private IUserAuthorizationSystem userAuthorizationSystem;
        private SocialDataHolder socialDataHolder;

        [Inject]
        public void Construct(IUserAuthorizationSystem userAuthorizationSystem, SocialDataHolder socialDataHolder)
        {
            this.userAuthorizationSystem = userAuthorizationSystem;
            this.socialDataHolder = socialDataHolder;
        }

        private void Awake()
        {
            MRGService.getInstance().init(new LoadServerDataDelegate(), AppId, Secret);
        }

        private void OnEnable()
        {
            userAuthorizationSystem.OnAuthorizationDataSaved += UserAuthorizationSystem_OnAuthorizationDataSaved;
        }

        private void OnDisable()
        {
            userAuthorizationSystem.OnAuthorizationDataSaved -= UserAuthorizationSystem_OnAuthorizationDataSaved;
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
                MRGService.getInstance().onStart();
            else
                MRGService.getInstance().onStop();
        }

        /// <summary>
        /// Registration happens only for ids missing from the MRGS user list, so repeated saves for
        /// the same id authorise without registering again. The SDK's bool result is returned, but
        /// the event handler discards it.
        /// </summary>
        private bool AuthorizeUser(string userId)
        {
            if (IsUserExist(userId) == false)
            {
                RegisterUser(userId);
            }

            return MRGSUsers.getInstance().authorizeUserWithId(userId);
        }

        /// <summary>
        /// A linear scan with ordinal, case-sensitive comparison. An empty user list returns false,
        /// which sends the caller to registration.
        /// </summary>
        private bool IsUserExist(string userId)
        {
            var users = MRGSUsers.getInstance().getAllUsers();
            foreach (MRGSUsers.MRGSUser user in users)
            {
                if (string.Equals(user.UserId, userId))
                {
                    return true;
                }
            }

            return false;
        }

        private void RegisterUser(string userId)
        {
            MRGSUsers.getInstance().registerUserWithId(userId);
        }

        private void UserAuthorizationSystem_OnAuthorizationDataSaved()
        {
            AuthorizeUser(socialDataHolder.Id);
        }

        private class LoadServerDataDelegate: IMRGSServerDataDelegate
        {
            public void loadServerDataDidFinished(string jsonString)
            {
                Debug.LogWarning($"LoadServerDataDelegate jsonString <{jsonString}>");
            }
        }
    }
}
