/*
 * Drives a full-screen damage overlay by setting a canvas group's alpha from animation curves.
 * Game callbacks add a one-shot curve for single hits and start or stop a looping curve for
 * continuous damage; subscriptions last from OnEnable to OnDisable. Each frame every active curve
 * advances, the overlay alpha becomes the largest current value, and finished one-shot curves are
 * dropped. The looping curve restarts its time at the end until the stop callback removes it and
 * clears the overlay.
 */
using System;
using System.Collections.Generic;

using Valdalia.Networking;
using Valdalia.UI.Settings;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Valdalia.UI
{
    public class PlayerDamageSignalizationSystemClient : MonoBehaviour
    {
        [SerializeField]
        [Header("HUD")]
        private Image hudImage;
        [SerializeField]
        private CanvasGroup hudCanvasGroup;

        private const string Tag = "PlayerDamageSignalizationSystemClient";
        /// <summary>
        /// Active curves; the overlay alpha is the maximum of their current values each frame.
        /// </summary>
        private readonly List<AnimationInfo> animationInfoList = new List<AnimationInfo>();
        private PlayerDamageSignalizationSystemSettings damageSettings;
        /// <summary>
        /// Reference to the looping entry so StopContinuousSingularization can remove it from the
        /// list.
        /// </summary>
        private AnimationInfo continuousAnimationInfo;

        [Inject]
        public void Construct(PlayerDamageSignalizationSystemSettings damageSettings)
        {
            this.damageSettings = damageSettings;
            // The sprite is set at injection, so hudImage must already be assigned in the
            // inspector.
            hudImage.sprite = damageSettings.HudDamageSprite;
        }

        private void OnEnable()
        {
            SetHudAlpha(0);
            GameCallbacksClient.OnStartDamageSignalization += GameCallbacksClient_OnStartDamageSignalization;
            GameCallbacksClient.OnStopDamageSignalization += GameCallbacksClient_OnStopDamageSignalization;
            GameCallbacksClient.OnApplySingleDamageSignalization += GameCallbacksClient_OnApplySingleDamageSignalization;
            // A square as wide as the screen, sized again on each enable.
            SetImageRect();
        }

        private void OnDisable()
        {
            GameCallbacksClient.OnStartDamageSignalization -= GameCallbacksClient_OnStartDamageSignalization;
            GameCallbacksClient.OnStopDamageSignalization -= GameCallbacksClient_OnStopDamageSignalization;
            GameCallbacksClient.OnApplySingleDamageSignalization -= GameCallbacksClient_OnApplySingleDamageSignalization;
        }

        private void Update()
        {
            var curveCount = animationInfoList.Count;
            if (curveCount == 0)
            {
                // With no curves the overlay keeps the last alpha written, which may be a one-shot
                // curve's final value.
                return;
            }

            UpdateHudAlpha(curveCount, Time.deltaTime);
        }

        private void UpdateHudAlpha(int animationInfoCount, float deltaTime)
        {
            var maxValue = 0f;
            // Backwards iteration lets the current entry be removed without shifting entries not
            // yet visited.
            for (var index = animationInfoCount - 1; index >= 0; index--)
            {
                var animationInfo = animationInfoList[index];
                var currentValue = animationInfo.Update(deltaTime);
                // Overlapping hits don't add up: two curves at 0.3 and 0.6 give alpha 0.6.
                maxValue = currentValue > maxValue ? currentValue : maxValue;

                if (animationInfo.MustBeKilled)
                {
                    animationInfoList.Remove(animationInfo);
                }
            }
            SetHudAlpha(maxValue);
        }

        private void SetHudAlpha(float alpha)
        {
            hudCanvasGroup.alpha = alpha;
        }


        private void StartSingleSignalization()
        {
            var animationInfo = new AnimationInfo(damageSettings.SingleDamageAnimationCurve);
            // The entry flags itself at its curve's end and is removed in that same UpdateHudAlpha
            // pass.
            animationInfo.OnComplete(animationInfo.SetMustBeKilled);

            animationInfoList.Add(animationInfo);
        }

        private void StartContinuousSingularization()
        {
            continuousAnimationInfo = new AnimationInfo(damageSettings.ContinuousDamageAnimationCurve);
            // Resetting time instead of flagging makes this entry loop until stopped.
            continuousAnimationInfo.OnComplete(continuousAnimationInfo.ResetTime);

            animationInfoList.Add(continuousAnimationInfo);
        }

        private void StopContinuousSingularization()
        {
            if (continuousAnimationInfo != null)
            {
                animationInfoList.Remove(continuousAnimationInfo);
                continuousAnimationInfo = null;

                // Alpha is cleared at once; if one-shot curves remain, the next Update sets it
                // again from them.
                SetHudAlpha(0);
            }
        }

        private void SetImageRect()
        {
            var imageRect = hudImage.rectTransform;
            var screenWidth = Screen.width;
            imageRect.sizeDelta = new Vector2(screenWidth, screenWidth);
        }


        //Handlers

        private void GameCallbacksClient_OnApplySingleDamageSignalization()
        {
            StartSingleSignalization();
        }

        private void GameCallbacksClient_OnStopDamageSignalization()
        {
            StopContinuousSingularization();
        }

        private void GameCallbacksClient_OnStartDamageSignalization()
        {
            StartContinuousSingularization();
        }


        private class AnimationInfo
        {
            private readonly AnimationCurve curve;
            private readonly float totalTime;

            private Action completeCurveCallback;
            private float animationTime;

            public bool MustBeKilled { get; private set; }

            public AnimationInfo(AnimationCurve curve)
            {
                this.curve = curve;
                animationTime = 0;

                if (curve.length > 0)
                {
                    // Duration is the time of the curve's last key; an empty curve leaves
                    // totalTime at 0, so the first Update already completes.
                    totalTime = curve.keys.LastItem().time;
                }
            }

            public void OnComplete(Action callback)
            {
                completeCurveCallback = callback;
            }

            public void SetMustBeKilled()
            {
                MustBeKilled = true;
            }

            public void ResetTime()
            {
                animationTime = 0;
            }

            public float Update(float deltaTime)
            {
                animationTime += deltaTime;
                var value = curve.Evaluate(animationTime);

                // Example: last key at 0.5 and steps of 0.2 give times 0.2, 0.4, 0.6, so the
                // callback fires on the third Update, which still returns the curve's value at
                // 0.6.
                if (animationTime >= totalTime)
                {
                    completeCurveCallback?.Invoke();
                }

                return value;
            }
        }
    }
}
