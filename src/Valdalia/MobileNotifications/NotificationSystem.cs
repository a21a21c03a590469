using UnityEngine;
using Zenject;

namespace Valdalia.MobileNotifications
{
    public class NotificationSystem : MonoBehaviour, INotificationSystem
    {
        private INotificationPlatform notificationPlatform;

        private bool isNeedUpdateNotification = false;

        [Inject]
        public void Construct(NotificationSystemSettings notificationSystemSettings,
                              IBuildVersionUpdater buildVersionUpdater)
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            notificationPlatform = new Android.AndroidNotificationPlatform(notificationSystemSettings, buildVersionUpdater);
#else
            notificationPlatform = new PlaceHolderNotificationPlatform();
#endif
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }         

        private void OnApplicationPause(bool isPaused)
        {          
            notificationPlatform.SetIsPaused(isPaused);
          

            if (isPaused && isNeedUpdateNotification)
            {
                notificationPlatform?.ScheduleUpdateNotification();
                return;
            }

            if(!isPaused && isNeedUpdateNotification)
            {
                notificationPlatform?.UpdateAfterForeground();
            }
        }


        private void OnDestroy()
        {
            notificationPlatform?.Terminate();
        }

        public void SetIsNeedUpdateNotification(bool isNeedUpdateNotification)
        {
            this.isNeedUpdateNotification = isNeedUpdateNotification;
        }

        public void PrepareDailyNotifications()
        {
            notificationPlatform?.ScheduleDailyNotifications();
        }
    }
}
