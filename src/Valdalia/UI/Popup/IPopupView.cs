using System;

namespace Valdalia.UI.Popup
{
    public interface IPopupView : IView
    {
        void Initialize(string notificationText, string buttonName, Action buttonCallback, PopupType type = PopupType.Message);

        void Initialize(string notificationText, string buttonName, Action buttonCallback,
            string secondButtonName, Action secondButtonCallback, PopupType type = PopupType.Message);

        void SetNotificationText(string notificationText, TextStyle notificationTextStyle);

        void Close();

        /// <summary>
        /// Returns the same popup, so the call can follow its creation.
        /// </summary>
        IPopupView DisableClosePopupOnFirstButtonClick();
    }
}
