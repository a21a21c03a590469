/*
 * Prepares daily notifications and flags whether an update notification is needed.
 */
namespace Valdalia.MobileNotifications
{
    public interface INotificationSystem
    {
        void PrepareDailyNotifications();

        void SetIsNeedUpdateNotification(bool isNeedUpdateNotification);
    }
}
