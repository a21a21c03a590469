/*
 * Demonstrates the MRGS notification API: each public handler schedules, removes or queries local
 * notifications through the shared MRGSNotificationCenter instance, then reports the outcome in a
 * popup. Add handlers build a notification with MRGSNotification.Create, set optional payload,
 * trigger or platform options, and pass it to addNotification. Query handlers pass a delegate, so
 * their popup appears only when the center invokes that callback, not when the handler returns.
 * Every popup goes through ShowPopup, which needs a PopupController on the same GameObject.
 */
using System.Collections.Generic;
using MRGS;
using UnityEngine;

/// <summary>
/// Every public handler takes no arguments and ends by showing a popup built from its result.
/// </summary>
public class DetailedNotifications : MonoBehaviour
{

    void Start()
    {
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void OnRemoveNotification()
    {
        // The same digits as the id given to the notification created by OnAddDefault7Sec, passed
        // here as a string inside a list.
        string identifier = "1234";
        var idsToRemove = new List<string> { identifier };
        MRGSNotificationCenter.getInstance().removePendingNotificationsWithIdentifiers(idsToRemove);
        ShowPopup("MRGSNotificaitons", "Notification with identifier " + identifier + "\n removed");
    }

    public void OnIsNotificationsEnabled()
    {
        // The answer arrives through the delegate, so the popup opens when the center calls it
        // back.
        MRGSNotificationCenter.getInstance().isNotificationsEnabledWithCompletion(
            delegate (bool isEnabled) {
                ShowPopup("MRGSNotificaitons", "Notifications are " + (isEnabled ? "enabled" : " disabled"));
            });
    }

    public void OnGetUserNotificationSettings()
    {
        MRGSNotificationCenter.getInstance().getUserSettingsWithCompletionHandler(
            delegate (MRGSNotificationSettings settings) {
                // A null settings object is printed as the word null instead of calling ToString
                // on it.
                ShowPopup("MRGSNotificaitons", "Settings are:\n" + (settings != null ? settings.ToString() : "null")); 
            });
    }

    public void OnAddDefault7Sec()
    {
        // The last argument is 7, matching the seven-second delay the popup announces.
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1234, 7);
        // The payload holds two string entries, attached before the notification is added so it is
        // scheduled with them.
        notification.DeveloperPayload = new Dictionary<string, object>
                {
                        {"someInfoKey", "someImportantInfo"},
                        {"someInfoKey2", "someImportantInfo2"}
                };

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec.");
    }

    public void OnAddWithDateComponents()
    {
        // Starting from default leaves every date field not set below at its default value, so
        // only hour, minute and second are given: 14:30:10.
        MRGSNotificationTrigger.MRGSDateComponents date = default(MRGSNotificationTrigger.MRGSDateComponents);
        date.hour = 14;
        date.minute = 30;
        date.second = 10;
        // false here, where true is passed in OnAddRepeatebleMinute, whose popup says it repeats.
        var notification = MRGSNotification.Create("titleUnity2", "bodyUnity2", 1235, 
            MRGSNotificationTrigger.TriggerWithDateComponents(date, false));
        notification.DeveloperPayload = new Dictionary<string, object>
                {
                        {"someInfoKey", "someImportantInfo"},
                        {"someInfoKey2", "someImportantInfo2"}
                };

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in closest 14 hours 30 min 10 sec");
    }

    public void OnAddWithLocation()
    {
        // The trigger is built from a location created from three numbers plus three boolean
        // flags; the popup says it works only on iOS.
        var trigger = MRGSNotificationTrigger.TriggerWithLocation(MRGSNotificationTrigger.MRGSLocation.Create(55.797005f, 37.537710f, 50), true, false, false);
        var notification = MRGSNotification.Create("titleUnity3", "bodyUnity3", 1236, trigger);

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown on entering office \n Only on IOS");
    }

    public void OnAddRepeatebleMinute()
    {
        // An interval of 60 with true, announced as repeating every 60 seconds.
        var trigger = MRGSNotificationTrigger.TriggerWithTimeInterval(60, true);
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1237, trigger);

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 60 sec. repeatadly \n Only on IOS");
    }

    public void OnAddIOSWithCategory()
    { 
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1238, 7);
        // The category identifier is set through IosExtraOptions, so it only takes effect on iOS.
        notification.IosExtraOptions.CategoryIdentifier = "categoryOnReturnNotifications";
        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec. with category \n Only on IOS");
    }

    public void OnAddIOSWithThreadIDSummary()
    {
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1239, 7);
        // The thread identifier, summary argument and its count of 3 are all set on
        // IosExtraOptions before the notification is added.
        notification.IosExtraOptions.ThreadIdentifier = "unityTheread1";
        notification.IosExtraOptions.SummaryArgumentCount = 3;
        notification.IosExtraOptions.SummaryArgument = "MRGS_Sum";

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec. with threadID and summary \n Only on IOS");
    }

    public void OnAddIOSWithAttachments()
    {
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1242, 7); 
        // The attachment is named by file name only.
        notification.IosExtraOptions.Attachments = new List<string> { "forest.jpg" };
        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec. with attachments \n Only on IOS");
    }
     
    public void OnAddWithCustomSound()
    {
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1242, 7); 
        // The sound is named by a string without a file extension.
        notification.Sound = "custom_notification_sound"; 
        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec. with custom sound");
    }

    public void OnAddAndroidWithOptions()
    {
        var notification = MRGSNotification.Create("titleUnity", "bodyUnity", 1243, 7);
        // One notification carries options for both platforms: an iOS thread identifier and
        // Android channel and group settings.
        notification.IosExtraOptions.ThreadIdentifier = "unityTheread1";
        notification.AndroidExtraOptions.ChannelId = "mrgs_default_channel";
        notification.AndroidExtraOptions.ChannelName = "Default";
        notification.AndroidExtraOptions.ChannelGroupId = "mrgs_default_group";
        notification.AndroidExtraOptions.ChannelGroupName = "Unity";
        notification.AndroidExtraOptions.GroupId = 1;
        notification.AndroidExtraOptions.GroupTitle = "GroupTitle_Unity";
        notification.AndroidExtraOptions.GroupMessage = "GroupMessage_Unity";

        MRGSNotificationCenter.getInstance().addNotification(notification);
        ShowPopup("MRGSNotificaitons", "Notification:\n" + notification + "\n Will be shown in 7 sec.");
    }

    public void OnRemoveAllNotificaitons()
    {
        // Takes no identifier, unlike removePendingNotificationsWithIdentifiers, and clears all
        // pending notifications.
        MRGSNotificationCenter.getInstance().removeAllPendingNotifications(); 
        ShowPopup("MRGSNotificaitons", "\n" + "\n" + "Notificaitons are removed");
    }

    public void OnGetNotificationsWithID()
    {
        string identifier = "1234";
        // Looks up the "1234" identifier; a null result is shown as null.
        MRGSNotificationCenter.getInstance().findPendingNotificationWithIdentifier(
            identifier,
            delegate (MRGSNotification notification) {
                ShowPopup("MRGSNotificaitons", "Notification is:\n" + (notification != null ? notification.ToString() : "null"));
            });
    }

    public void OnGetAllNotificaitons()
    {
        MRGSNotificationCenter.getInstance().getPendingNotificationsWithCompletionHandler(
            delegate (List<MRGSNotification> pendingNotifications) {
                // Traced: a null list shows null; an empty list leaves the string "" and shows
                // Empty list; two notifications are joined with no separator between them.
                var notdetiffcationsString = "";
                if (pendingNotifications != null)
                {
                    foreach (var notifcation in pendingNotifications) 
                    {
                        notdetiffcationsString += notifcation;
                    } 
                }

                // Also reached when every notification's ToString returns an empty string.
                if (notdetiffcationsString == "")
                {
                    notdetiffcationsString = "Empty list"; 
                }

                ShowPopup("MRGSNotificaitons", "Pending notifications:\n\n" + (pendingNotifications != null ? notdetiffcationsString : "null"));
            });
    }

    /// <summary>
    /// Passes null to each center method and clears every optional notification field, driving the
    /// API with empty input.
    /// </summary>
    void testNotificationsForRealisationErrors()
    {
        MRGSNotificationCenter.getInstance().removePendingNotificationsWithIdentifiers(null);
        var notification = MRGSNotification.Create(null, null, 1234, 7);

        notification.DeveloperPayload = null;
        notification.IosExtraOptions = null;
        notification.AndroidExtraOptions = null;
        notification.Sound = null;
        notification.Subtitle = null;
        notification.Trigger = null;

        MRGSNotificationCenter.getInstance().addNotification(notification);
        MRGSNotificationCenter.getInstance().addNotification(null);
        MRGSNotificationCenter.getInstance().findPendingNotificationWithIdentifier(null, null);
        MRGSNotificationCenter.getInstance().getUserSettingsWithCompletionHandler(null);
        MRGSNotificationCenter.getInstance().getPendingNotificationsWithCompletionHandler(null);
    }

    private void ShowPopup(string header, string body)
    {
        // GetComponent returns null when no PopupController is attached, so the showPopup call
        // would then throw.
        GetComponent<PopupController>().showPopup(header, body);
    }

}
