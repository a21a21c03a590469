/*
 * A notification platform whose members all return without doing anything, so callers can use it
 * where no real notification platform is created.
 */
namespace Valdalia.MobileNotifications
{
    public class PlaceHolderNotificationPlatform : INotificationPlatform
    {
        public void ScheduleDailyNotifications()
        {

        }

        public void ScheduleUpdateNotification()
        {

        }

        public void UpdateAfterForeground()
        {

        }

        public void SetIsPaused(bool isPaused)
        {

        }

        public void Terminate()
        {

        }
    }
}
