/*
 * Instantiates popup prefabs from PopupSettings under the main canvas's popup container and
 * returns their view interfaces. Generic and hold-on popups go through InstantiatePopupView, which
 * takes the view component from the new instance and logs an error when it is missing. Text and
 * buttons are applied only when that component was found; otherwise the null view is returned to
 * the caller. Post-game and skin-bonus popups are instantiated from typed prefab fields with no
 * such check. The constructor is private, so instances come only from Create.
 */
using System;
using Valdalia.UI.Popup.Settings;
using UnityEngine;

namespace Valdalia.UI.Popup
{
    internal class PopupBuilder: IPopupBuilder
    {
        private const string Tag = nameof(PopupBuilder);

        private readonly MainCanvas mainCanvas = null;
        private readonly PopupSettings popupSettings = null;
        
        private PopupBuilder(PopupSettings popupSettings, MainCanvas mainCanvas)
        {
            this.popupSettings = popupSettings;
            this.mainCanvas = mainCanvas;
        }

        /// <summary>
        /// Hands out the builder as IPopupBuilder so callers depend on the interface and not on
        /// this internal class.
        /// </summary>
        public static IPopupBuilder Create(PopupSettings popupSettings, MainCanvas mainCanvas)
        {
            return new PopupBuilder(popupSettings, mainCanvas);            
        }

        /// <summary>
        /// The result can be null when the prefab lacks an IPopupView component, so callers that
        /// use it must check.
        /// </summary>
        public IPopupView CreatePopup(string notificationText, string buttonName, Action buttonCallback, PopupType popupType = PopupType.Message)
        {
            var popup = InstantiatePopupView<IPopupView>(popupSettings.BasePopupPrefab, GetPopupContainer());

            if (!popup.IsNull())
            {
                popup.Initialize(notificationText, buttonName, buttonCallback, popupType);
            }
            
            return popup;
        }
        
        public IPopupView CreatePopup(string notificationText, string buttonName, Action buttonCallback, string secondButtonName, Action secondButtonCallback, PopupType popupType = PopupType.Message)
        {
            var popup = InstantiatePopupView<IPopupView>(popupSettings.BasePopupPrefab, GetPopupContainer());

            if (!popup.IsNull())
            {
                popup.Initialize(notificationText, buttonName, buttonCallback, secondButtonName, secondButtonCallback, popupType);
            }
            
            return popup;
        }

        public IPostGamePopupView CreatePostGamePopup()
        {
            return UnityEngine.Object.Instantiate(popupSettings.PostGamePopupViewPrefab, GetPopupContainer());
        }
        
        /// <summary>
        /// Uses a separate prefab and only sets the message with the configured hold-on style; no
        /// buttons or popup type are set.
        /// </summary>
        public IPopupView CreateHoldOnPopup(string holdOnMessage)
        {
            var popup = InstantiatePopupView<IPopupView>(popupSettings.HoldOnPopupViewPrefab, GetPopupContainer());
            
            if (!popup.IsNull())
            {
                popup.SetNotificationText(holdOnMessage, popupSettings.HoldOnTextStyle);
            }
            
            return popup;
        }

        public ISkinBonusPopupView CreateSkinBonusPopup()
        {
            return UnityEngine.Object.Instantiate(popupSettings.SkinBonusPopupViewPrefab, GetPopupContainer());
        }
        
        /// <summary>
        /// The prefab is instantiated under the parent before the component lookup. When no T is
        /// found the error is logged and null is returned.
        /// </summary>
        private T InstantiatePopupView<T>(GameObject viewPrefab, Transform parent) where T : IView
        {
            var popupView = UnityEngine.Object.Instantiate(viewPrefab, parent).GetComponent<T>();

            if (popupView == null)
            {
                GameLogger.Error($"{Tag}: InstantiatePopup: NullReferenceException");
            }

            return popupView;
        }

        /// <summary>
        /// Read on every call, so each popup goes under whatever container the canvas exposes at
        /// that moment.
        /// </summary>
        private Transform GetPopupContainer()
        {
            return mainCanvas.PopupViewContainerTransform;
        }
    }
}
