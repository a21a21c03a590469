/*
 * An inspector-editable asset, created from the Create menu, that holds the notification icon
 * names, the daily-notification count and text, and the text of the update-game notification. Code
 * can only read each value through its property.
 */
using UnityEngine;

namespace Valdalia.MobileNotifications
{
    [CreateAssetMenu(fileName = "NotificationSystemSettings", menuName = "Servises/Notification/NotificationSystemSettings")]
    public class NotificationSystemSettings : ScriptableObject
    {
        #region Base Settings

        /// <summary>
        /// Header only labels the inspector group and has no effect at run time.
        /// </summary>
        [Header("Base Settings")]

        [SerializeField]
        private string smallIconName = null;
        public string SmallIconName => smallIconName;

        [SerializeField]
        private string largeIconName = null;
        public string LargeIconName => largeIconName;

        #endregion

        #region Notification Settings

        [Header("Notification Settings")]

        [SerializeField]
        private int dailyNotificationDaysCount = 0;
        /// <summary>
        /// The serialized default is zero, so an asset that never sets this field reports a count
        /// of zero.
        /// </summary>
        public int DailyNotificationDaysCount => dailyNotificationDaysCount;

        [SerializeField]
        private string dailyNotificationTitle = null;
        public string DailyNotificationTitle => dailyNotificationTitle;

        [SerializeField]
        private string dailyNotificationDescription = null;
        public string DailyNotificationDescription => dailyNotificationDescription;       

        [SerializeField]
        private string updateGameNotificationTitle = null;
        public string UpdateGameNotificationTitle => updateGameNotificationTitle;

        [SerializeField]
        private string updateGameNotificationDescription = null;
        public string UpdateGameNotificationDescription => updateGameNotificationDescription;

        #endregion
    }
}
