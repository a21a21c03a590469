/*
 * Public entry point for popups. It builds one PopupBuilder from the given settings and canvas and
 * keeps it for its lifetime. Generic CreatePopup overloads pass straight through to the builder.
 * The named methods (disconnection, no internet, game not found, meta-server error, hold-on) pick
 * localized strings from PopupTextSettings and call the builder, passing PopupType.Error for the
 * error cases. Post-game and skin-bonus popups are forwarded with no text set here.
 */
using System;
using Valdalia.UI.Popup.Settings;

namespace Valdalia.UI.Popup
{
    public class PopupFactory: IPopupFactory
    {
        private readonly IPopupBuilder popupBuilder = null;
        private readonly PopupTextSettings popupTextSettings = null;

        public PopupFactory(PopupSettings popupSettings, MainCanvas mainCanvas, PopupTextSettings popupTextSettings)
        {
            // Created once, so every popup from this factory shares the same prefabs and the same
            // container.
            this.popupBuilder = PopupBuilder.Create(popupSettings, mainCanvas);
            this.popupTextSettings = popupTextSettings;
        }

        public IPopupView CreatePopup(string notificationText, string buttonName, Action buttonCallback, PopupType popupType = PopupType.Message)
        {
            return popupBuilder.CreatePopup(notificationText, buttonName, buttonCallback, popupType);
        }
        
        public IPopupView CreatePopup(string notificationText, string buttonName, Action buttonCallback, string secondButtonName, Action secondButtonCallback, PopupType popupType = PopupType.Message)
        {
            return popupBuilder.CreatePopup(notificationText, buttonName, buttonCallback, secondButtonName, secondButtonCallback, popupType);
        }

        /// <summary>
        /// Title and button text come from GetDisconnectionText. For example, SkinNotAvailable
        /// yields the SkinNotAvailable title and button, and any status without its own case gets
        /// the generic disconnection texts. The optional callback is passed through unchanged,
        /// including null.
        /// </summary>
        public IPopupView CreateDisconnectionPopup(DisconnectionStatus disconnectionStatus, Action buttonCallback = null)
        {
            GetDisconnectionText(disconnectionStatus, out var titleText, out string buttonText);
            return popupBuilder.CreatePopup(titleText, buttonText, buttonCallback, PopupType.Error);
        }

        public IPopupView CreateNoInternetConnectionPopup(Action buttonCallback)
        {
            return popupBuilder.CreatePopup(popupTextSettings.NoInternetConnectionTitleText, popupTextSettings.NoInternetConnectionButtonText, buttonCallback, PopupType.Error);
        }

        /// <summary>
        /// Goes through this class's own two-button overload, which forwards to the builder with
        /// the same arguments.
        /// </summary>
        public IPopupView CreateNotFoundGamePopup(Action firstButtonCallback, Action secondButtonCallback)
        {
            return CreatePopup(popupTextSettings.GameNotFoundTitleText, popupTextSettings.GameNotFoundFirstButtonText,
                firstButtonCallback, popupTextSettings.GameNotFoundSecondButtonText, secondButtonCallback, PopupType.Error);
        }

        public IPopupView CreateMetaServerErrorPopup(Action buttonCallback)
        {
            return popupBuilder.CreatePopup(popupTextSettings.MetaServerErrorTitleText, popupTextSettings.MetaServerErrorButtonText, buttonCallback, PopupType.Error);
        }

        public IPostGamePopupView CreatePostGamePopup()
        {
            return popupBuilder.CreatePostGamePopup();
        }

        public IPopupView CreateHoldOnPopup()
        {
            return popupBuilder.CreateHoldOnPopup(popupTextSettings.HoldOnMessageTitle); 
        }

        /// <summary>
        /// Overload shaped as a handler that takes the signal. It shows the meta-server error popup
        /// with the signal's callback and discards the returned view, so the caller cannot close it
        /// later.
        /// </summary>
        public void CreatePopup(MetaServerBadResponseSignal metaServerBadResponseSignal)
        {
            CreateMetaServerErrorPopup(metaServerBadResponseSignal.Callback);
        }

        public ISkinBonusPopupView CreateSkinBonusPopup()
        {
            return popupBuilder.CreateSkinBonusPopup();
        }
        
        /// <summary>
        /// The default branch guarantees that both out values are assigned for every status value,
        /// including ones added later.
        /// </summary>
        private void GetDisconnectionText(DisconnectionStatus disconnectionStatus, out string titleText, out string buttonText)
        {
            switch (disconnectionStatus)
            {
                case DisconnectionStatus.SkinNotAvailable:
                    titleText = popupTextSettings.SkinNotAvailableTitle;
                    buttonText = popupTextSettings.SkinNotAvailableButton;
                    break;
                case DisconnectionStatus.AttemptToPlayFromSecondDevice:
                    titleText = popupTextSettings.AttemptToPlayWithSecondDeviceTitle;
                    buttonText = popupTextSettings.AttemptToPlayWithSecondDeviceButton;
                    break;
                default:
                    titleText = popupTextSettings.DisconnectionTitleText;
                    buttonText = popupTextSettings.DisconnectionButtonText;
                    break;
            }
        }
    }
}
