/*
 * Notification with a title, a description and a fire time, each read through a property and
 * changed through a setter.
 */
using System;

namespace Valdalia.MobileNotifications
{
    public interface IGameNotification
    {
        string Title { get; }

        string Description { get; }

        DateTime FireTime { get; }

        void SetTitle(string title);
        
        void SetDescription(string description);

        void SetFireTime(DateTime fireTime);
    }
}
