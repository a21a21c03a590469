// Stand-in for the MRGS SDK's local notifications: the pending notifications are kept in memory; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MRGS
{
    public class MRGSNotificationCenter
    {
        private static readonly MRGSNotificationCenter instance = new MRGSNotificationCenter();
        private readonly List<MRGSNotification> pending = new List<MRGSNotification>();

        public static MRGSNotificationCenter getInstance() => instance;

        public void addNotification(MRGSNotification notification)
        {
            if (notification == null)
                return;
            pending.RemoveAll(n => n.Identifier == notification.Identifier);
            pending.Add(notification);
            Debug.Log("[MRGS] notification scheduled: " + notification);
        }

        public void removePendingNotificationsWithIdentifiers(List<string> identifiers)
        {
            if (identifiers != null)
                pending.RemoveAll(n => identifiers.Contains(n.Identifier));
        }

        public void removeAllPendingNotifications()
        {
            pending.Clear();
        }

        public void findPendingNotificationWithIdentifier(string identifier, Action<MRGSNotification> completion)
        {
            completion?.Invoke(pending.Find(n => n.Identifier == identifier));
        }

        public void getPendingNotificationsWithCompletionHandler(Action<List<MRGSNotification>> completion)
        {
            completion?.Invoke(new List<MRGSNotification>(pending));
        }

        public void isNotificationsEnabledWithCompletion(Action<bool> completion)
        {
            completion?.Invoke(true);
        }

        public void getUserSettingsWithCompletionHandler(Action<MRGSNotificationSettings> completion)
        {
            completion?.Invoke(new MRGSNotificationSettings());
        }
    }

    public class MRGSNotificationSettings
    {
    }

    public class MRGSNotification
    {
        public string Identifier { get; private set; }
        public string Title { get; private set; }
        public string Body { get; private set; }
        public string Subtitle { get; set; }
        public string Sound { get; set; }
        public MRGSNotificationTrigger Trigger { get; set; }
        public Dictionary<string, object> DeveloperPayload { get; set; }
        public IosOptions IosExtraOptions { get; set; } = new IosOptions();
        public AndroidOptions AndroidExtraOptions { get; set; } = new AndroidOptions();

        public static MRGSNotification Create(string title, string body, int identifier, int delaySeconds) =>
            Create(title, body, identifier, MRGSNotificationTrigger.TriggerWithTimeInterval(delaySeconds, false));

        public static MRGSNotification Create(string title, string body, int identifier, MRGSNotificationTrigger trigger) =>
            new MRGSNotification { Identifier = identifier.ToString(), Title = title, Body = body, Trigger = trigger };

        public override string ToString() => $"[{Identifier}] {Title}: {Body} ({Trigger})";

        public class IosOptions
        {
            public string CategoryIdentifier { get; set; }
            public string ThreadIdentifier { get; set; }
            public int SummaryArgumentCount { get; set; }
            public string SummaryArgument { get; set; }
            public List<string> Attachments { get; set; }
        }

        public class AndroidOptions
        {
            public string ChannelId { get; set; }
            public string ChannelName { get; set; }
            public string ChannelGroupId { get; set; }
            public string ChannelGroupName { get; set; }
            public int GroupId { get; set; }
            public string GroupTitle { get; set; }
            public string GroupMessage { get; set; }
        }
    }

    public class MRGSNotificationTrigger
    {
        public struct MRGSDateComponents
        {
            public int hour;
            public int minute;
            public int second;
        }

        public class MRGSLocation
        {
            private float latitude, longitude, radius;

            public static MRGSLocation Create(float latitude, float longitude, float radius) =>
                new MRGSLocation { latitude = latitude, longitude = longitude, radius = radius };

            public override string ToString() => $"{latitude},{longitude} r={radius}";
        }

        private string description;

        public static MRGSNotificationTrigger TriggerWithTimeInterval(double seconds, bool repeats) =>
            new MRGSNotificationTrigger { description = $"in {seconds} s{(repeats ? ", repeating" : "")}" };

        public static MRGSNotificationTrigger TriggerWithDateComponents(MRGSDateComponents date, bool repeats) =>
            new MRGSNotificationTrigger { description = $"at {date.hour:00}:{date.minute:00}:{date.second:00}{(repeats ? ", repeating" : "")}" };

        public static MRGSNotificationTrigger TriggerWithLocation(MRGSLocation location, bool notifyOnEntry, bool notifyOnExit, bool repeats) =>
            new MRGSNotificationTrigger { description = (notifyOnEntry ? "on entering " : "on leaving ") + location };

        public override string ToString() => description;
    }
}
