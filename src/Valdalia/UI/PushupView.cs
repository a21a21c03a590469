/*
 * Shows one pushup with text and an optional image, and runs its life cycle from Update. Show
 * enters the Active state. After LifeTimeBeforeFade seconds the view fades over FadeTime, or
 * ForceHide fades it over ForcedFadeTime instead. When the fade completes, the view raises
 * OnDestroy and destroys its game object. Initialize reads PushupSettings, so it needs Construct
 * to have run first.
 */
using System;
using Valdalia.Settings;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PushupView : View, IPushupView
    {
        private const string Tag = "PushupView";

        private enum LifeState
        {
            None,
            Active,
            FadeOut,
            ForceFadeOut,
            Destroy
        }

        [Header("Components")]
        [SerializeField]
        private Text notificationText;

        [SerializeField]
        private Image notificationImage;

        private CanvasGroup canvasGroup;
        private PushupSettings pushupSettings;

        /// <summary>
        /// The timer counts seconds since the last state change and is reset by SetLifeState.
        /// </summary>
        private LifeState currentLifeState;
        private float timer;

        private float fadeOutTime;
        /// <summary>
        /// Never assigned, so it keeps its default of zero and the fade ends fully transparent.
        /// </summary>
        private float EndCanvasAlpha;
        private float StartCanvasAlpha = 1F;

        public event Action<IPushupView> OnDestroy;

        [Inject]
        public void Construct(PushupSettings pushupSettings)
        {
            this.pushupSettings = pushupSettings;
        }

        protected override void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            SetLifeState(LifeState.None);
        }

        private void Update()
        {
            if (currentLifeState == LifeState.None)
            {
                return;
            }

            timer += Time.deltaTime;

            switch (currentLifeState)
            {
                case LifeState.Active:
                    ExecuteActiveState();

                    break;

                case LifeState.FadeOut:
                case LifeState.ForceFadeOut:
                    ExecuteFadeOutState();

                    break;
            }
        }

        public override void Show()
        {
            base.Show();
            SetLifeState(LifeState.Active);
        }

        public void Initialize(string text)
        {
            SetupNotificationText(text, pushupSettings.TextStyle);
        }

        public void Initialize(string text, Color color)
        {
            TextStyle textStyle = pushupSettings.TextStyle;
            textStyle.FontColor = color;
            SetupNotificationText(text, textStyle);
        }

        public void Initialize(string text, Sprite sprite)
        {
            Initialize(text);
            notificationImage.gameObject.SetActive(true);
            notificationImage.sprite = sprite;
        }

        public void ForceHide()
        {
            SetLifeState(LifeState.ForceFadeOut);
        }

        private void SetLifeState(LifeState lifeState)
        {
            // Re-entering the current state is ignored, so repeated ForceHide calls do not restart
            // the fade.
            if (currentLifeState == lifeState)
            {
                return;
            }

            currentLifeState = lifeState;
            // Switching from FadeOut to ForceFadeOut resets the timer, so the fade restarts from
            // alpha 1 with the forced duration.
            timer = 0F;

            switch (lifeState)
            {
                case LifeState.FadeOut:
                    fadeOutTime = pushupSettings.FadeTime;

                    break;

                case LifeState.ForceFadeOut:
                    fadeOutTime = pushupSettings.ForcedFadeTime;

                    break;

                case LifeState.Destroy:
                    // Raised before Destroy is requested so listeners can unsubscribe and drop
                    // their reference.
                    OnDestroy?.Invoke(this);
                    Destroy(gameObject);

                    break;
            }
        }

        private void ExecuteActiveState()
        {
            if (timer >= pushupSettings.LifeTimeBeforeFade)
            {
                SetLifeState(LifeState.FadeOut);
            }
        }

        private void ExecuteFadeOutState()
        {
            // Example: with fadeOutTime 0.5 and timer 0.2, lerpTime is 0.4 and alpha is 0.6; once
            // the timer reaches 0.5, the clamp holds at 1 and the view moves to Destroy.
            float lerpTime = Mathf.Clamp01(timer / fadeOutTime);
            float alfa = Mathf.Lerp(StartCanvasAlpha, EndCanvasAlpha, lerpTime);
            SetCanvasAlpha(alfa);

            if (lerpTime >= 1F)
            {
                SetLifeState(LifeState.Destroy);
            }
        }

        private void SetCanvasAlpha(float alpha)
        {
            canvasGroup.alpha = alpha;
        }

        private void SetupNotificationText(string text, TextStyle textStyle)
        {
            // Without a text component the view logs a warning and stays unlabelled; the sprite
            // overload still shows its image.
            if (notificationText == null)
            {
                GameLogger.Warning("PushupView: SetupNotificationText: Missing text handler");

                return;
            }

            notificationText.SetTextStyle(textStyle);
            notificationText.text = text;
        }
    }
}
