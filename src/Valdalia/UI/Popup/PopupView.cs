/*
 * Builds a popup from its prefab. Initialize colours and resizes the background, sets the message
 * text and creates one or two buttons from the button prefab in PopupSettings. Zenject must inject
 * PopupSettings through Construct before Initialize runs. Each button first closes the popup and
 * then runs its own callback. Buttons are kept in the order they were created, so the
 * DisableClosePopupOn... methods can later remove the close listener from button 0 or button 1.
 */
using Valdalia.UI.Popup.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia.UI.Popup
{
    public class PopupView : View, IPopupView
    {
        private const string Tag = nameof(PopupView);

        [SerializeField]
        [Header("Transforms")]
        private Transform buttonContainer;

        [SerializeField]
        [Header("UI Components")]
        private Text notificationText;

        [SerializeField]
        private Image backgroundImage;
        
        [SerializeField]
        private RectTransform backgroundRectTransform;

        private PopupSettings popupSettings;

        /// <summary>
        /// Buttons in creation order: index 0 is the first button and index 1 the second. A failed
        /// instantiation still adds a null entry, so the indexes stay aligned.
        /// </summary>
        private readonly List<Button> popupButtons = new List<Button>();

        [Inject]
        public void Construct(PopupSettings popupSettings)
        {
            this.popupSettings = popupSettings;
        }

        public virtual void Initialize(string notificationText,
            string buttonName, Action buttonCallback, PopupType type = PopupType.Message)
        {
            SetupBackground(type);
            SetupNotificationText(notificationText, popupSettings.NotificationTextStyle);
            InstantiateButton(popupSettings.BasePopupButtonPrefab, buttonContainer,
                buttonName, popupSettings.ButtonTextStyle, buttonCallback);
        }
        
        /// <summary>
        /// Calls the single-button overload first, so the first button is created at index 0. The
        /// second button is then added with SecondButtonTextStyle.
        /// </summary>
        public virtual void Initialize(string notificationText,
            string buttonName, Action buttonCallback,
            string secondButtonName, Action secondButtonCallback, PopupType type = PopupType.Message)
        {
            Initialize(notificationText, buttonName, buttonCallback, type);

            InstantiateButton(popupSettings.BasePopupButtonPrefab, buttonContainer,
                secondButtonName, popupSettings.SecondButtonTextStyle, secondButtonCallback);
        }

        public void Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Returns this so calls can be chained. It only works after Initialize has created the
        /// button. The caller's callback stays attached; only Close is removed.
        /// </summary>
        public IPopupView DisableClosePopupOnFirstButtonClick()
        {
            RemoveCloseCallbackFromButton(0);
            return this;
        }

        public IPopupView DisableClosePopupOnSecondButtonClick()
        {
            RemoveCloseCallbackFromButton(1);
            return this;
        }
        
        public void SetNotificationText(string notificationText, TextStyle notificationTextStyle)
        {
            SetupNotificationText(notificationText, notificationTextStyle);
        }

        /// <summary>
        /// Unity's null check also catches a serialized reference that was never assigned. In that
        /// case neither the style nor the text is applied.
        /// </summary>
        private void SetupNotificationText(string text, TextStyle textStyle)
        {
            if (notificationText == null)
            {
                GameLogger.Warning($"{Tag}: SetupNotificationText: Missing text handler");
                return;
            }

            this.notificationText.SetTextStyle(textStyle);
            notificationText.text = text;
        }

        /// <summary>
        /// Name, callback and style are applied only when the button was created. Whatever the
        /// result, it is recorded in popupButtons and returned.
        /// </summary>
        private Button InstantiateButton(GameObject buttonPrefab, Transform buttonContainer,
            string buttonName, TextStyle buttonTextStyle, Action buttonCallback)
        {
            var button = InstallButton(buttonPrefab, buttonContainer);

            if (button != null)
            {
                SetButtonName(button, buttonName);
                SetButtonCallback(button, buttonCallback);
                SetButtonTextStyle(button, buttonTextStyle);
            }

            popupButtons.Add(button);
            return button;
        }

        /// <summary>
        /// Each failure is logged and returns null: a missing prefab, a missing container, or a
        /// prefab whose root has no Button component.
        /// </summary>
        private static Button InstallButton(GameObject buttonPrefab, Transform buttonContainer)
        {
            if (buttonPrefab == null)
            {
                GameLogger.Error($"{Tag}: InstallButton: Button prefab NullReferenceException");
                return null;
            }

            if (buttonContainer == null)
            {
                GameLogger.Error($"{Tag}: InstallButton: Missing ButtonContainer");
                return null;
            }

            var button = Instantiate(buttonPrefab, buttonContainer).GetComponent<Button>();

            if (button == null)
            {
                GameLogger.Error($"{Tag}: InstallButton: Button NullReferenceException");
                return null;
            }

            return button;
        }

        private void SetButtonName(Button button, string buttonName)
        {
            if (!string.IsNullOrEmpty(buttonName))
            {
                // Example: a name of "Retry" with the default prefix "Button" gives the object
                // name "RetryButton", while the label shows only "Retry". A null or empty name
                // keeps the prefab's own name and label.
                button.name = buttonName + popupSettings.ButtonPrefix;
                var buttonText = button.GetComponentInChildren<Text>();
                
                if (buttonText == null)
                {
                    GameLogger.Warning($"{Tag}: InstallButton: Missing text handler");
                    return;
                }

                buttonText.text = buttonName;
            }
        }

        private void SetButtonTextStyle(Button button, TextStyle textStyle)
        {
            button.SetTextStyle(textStyle);
        }

        /// <summary>
        /// Close is added before the callback, so on a click it runs first. Unity defers Destroy
        /// until the end of the frame, so the callback still runs.
        /// </summary>
        private void SetButtonCallback(Button button, Action callback)
        {
            button.onClick.AddListener(Close);

            if (callback == null)
            {
                GameLogger.Warning($"{Tag}: SetButtonCallback: Button callback is null");
                return;
            }

            button.onClick.AddListener(callback.Invoke);
        }

        private void SetupBackground(PopupType type)
        {
            if (backgroundImage != null)
            {
                var color = popupSettings.GetColorByPopupType(type);
                backgroundImage.color = color;
            }

            if (backgroundRectTransform != null)
            {
                var backgroundRect = backgroundRectTransform.rect;
                var backgroundWidth = backgroundRect.width;
                // Sets the horizontal size delta to zero and the vertical size delta to the
                // current rect width. For example, a rect 400 wide gets sizeDelta (0, 400).
                backgroundRectTransform.sizeDelta = new Vector2(0f, backgroundWidth);
            }
        }

        /// <summary>
        /// An index at or beyond the number of created buttons is ignored without an error.
        /// </summary>
        private void RemoveCloseCallbackFromButton(int buttonIndex)
        {
            if (popupButtons.Count > buttonIndex)
            {
                popupButtons[buttonIndex].onClick.RemoveListener(Close);
            }
        }
    }
}
