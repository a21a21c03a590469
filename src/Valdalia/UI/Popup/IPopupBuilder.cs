/*
 * Internal popup builder for one- or two-button popups, each button with a name and a callback,
 * and for hold-on popups with a message, post-game popups and skin-bonus popups.
 */
using System;

namespace Valdalia.UI.Popup
{
    internal interface IPopupBuilder
    {
        /// <summary>
        /// popupType falls back to PopupType.Message when left out.
        /// </summary>
        IPopupView CreatePopup(
            string notificationText,
            string buttonName,
            Action buttonCallback,
            PopupType popupType = PopupType.Message);

        IPopupView CreatePopup(
            string notificationText,
            string buttonName,
            Action buttonCallback,
            string secondButtonName,
            Action secondButtonCallback,
            PopupType popupType = PopupType.Message);
        
        IPopupView CreateHoldOnPopup(
            string holdOnMessage);

        IPostGamePopupView CreatePostGamePopup();

        ISkinBonusPopupView CreateSkinBonusPopup();
    }
}
