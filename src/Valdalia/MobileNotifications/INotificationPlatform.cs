/*
 * Platform notification contract: it schedules daily and update notices, handles foregrounding and
 * pausing, and terminates.
 */
namespace Valdalia.MobileNotifications
{
    public interface INotificationPlatform
    {
        void ScheduleDailyNotifications();

        void ScheduleUpdateNotification();

        void UpdateAfterForeground();

        void SetIsPaused(bool isPaused);

        void Terminate();
    }
}
