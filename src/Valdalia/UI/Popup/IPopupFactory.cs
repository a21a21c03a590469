/*
 * Public popup factory for generic one- and two-button popups and for ready-made ones:
 * disconnection, no internet, game not found, meta-server error, post-game, hold-on and skin
 * bonus. It also builds a popup from a bad-response signal and returns nothing for that one.
 */
using System;

namespace Valdalia.UI.Popup
{
    public interface IPopupFactory
    {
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

        /// <summary>
        /// The button callback defaults to null here and in the no-internet popup, so it can be
        /// left out.
        /// </summary>
        IPopupView CreateDisconnectionPopup(DisconnectionStatus disconnectionStatus, Action buttonCallback = null);
        
        IPopupView CreateNoInternetConnectionPopup(Action buttonCallback = null);
        
        IPopupView CreateNotFoundGamePopup(Action firstButtonCallback, Action secondButtonCallback);
        
        IPopupView CreateMetaServerErrorPopup(Action buttonCallback);
        
        IPostGamePopupView CreatePostGamePopup();

        /// <summary>
        /// Unlike the builder's version, this takes no message.
        /// </summary>
        IPopupView CreateHoldOnPopup();

        void CreatePopup(MetaServerBadResponseSignal metaServerBadResponseSignal);
        
        ISkinBonusPopupView CreateSkinBonusPopup();
    }
}
