/*
 * Fades a set of CanvasGroups out from their current alpha to zero, then back in to that alpha,
 * over separate durations. Setup must run first to store the durations and groups. StartFade then
 * snapshots each group's alpha and enters the Out state, after which Update advances the timer
 * every frame. When the Out phase completes, the state switches to In and the timer resets; when
 * the In phase completes, fading stops. StopFade ends the fade at once and sets every group fully
 * visible or fully hidden.
 */
using UnityEngine;

namespace Valdalia.Utility
{
    public class UIEffectFadeHelper : MonoBehaviour
    {
        private float fadeOutTime;
        private float fadeInTime;
        private CanvasGroup[] fadingElements;
        private float fadeTimer;
        private FadeState currentFadeState;
        /// <summary>
        /// Alpha each group had when StartFade ran; both phases scale from it, so a group at 0.6
        /// fades from 0.6 to 0 and back to 0.6.
        /// </summary>
        private float[] startAlphas;


        private void Update()
        {
            if (currentFadeState == FadeState.None)
                return;

            Fade(Time.deltaTime);
        }

        public void Setup(float fadeOutTime, float fadeInTime, params CanvasGroup[] fadingElements)
        {
            this.fadeOutTime = fadeOutTime;
            this.fadeInTime = fadeInTime;
            this.fadingElements = fadingElements;
            // Sized to match the groups so that the indices line up in Fade and SetStartAlphas.
            startAlphas = new float[fadingElements.Length];
        }

        public void StartFade()
        {
            if (fadingElements == null || fadingElements.Length == 0)
                return;

            SetStartAlphas();
            currentFadeState = FadeState.Out;
        }

        public void StopFade(bool isSetVisible)
        {
            currentFadeState = FadeState.None;
            fadeTimer = 0;

            var alpha = isSetVisible ? 1f : 0f;
            SetAlphaForAllElements(alpha);
        }

        private void Fade(float deltaTime)
        {
            fadeTimer += deltaTime;
            var neededTime = GetNeededTimeForCurrentFadeState();
            // Clamping makes the final frame land exactly at 1, which the equality check below
            // relies on; with a zero duration and a positive frame time, the ratio is infinite,
            // clamps to 1 and finishes the phase in one frame.
            var lerpTime = Mathf.Clamp01(fadeTimer / neededTime);

            for (int i = 0, length = fadingElements.Length; i < length; i++)
            {
                var alpha = GetAlphaForCurrentFadeState(lerpTime, startAlphas[i]);
                SetAlphaToFadeElement(fadingElements[i], alpha);
            }

            if (lerpTime == 1f)
            {
                SwitchFadeState();
            }
        }

        private float GetNeededTimeForCurrentFadeState()
        {
            return currentFadeState == FadeState.Out ? fadeOutTime : fadeInTime;
        }

        private float GetAlphaForCurrentFadeState(float lerpTime, float startAlpha)
        {
            var alpha = startAlpha * lerpTime;
            // Example: with start alpha 0.8 and lerp 0.25, the scaled value is 0.2, so Out returns
            // 0.6 and In returns 0.2.
            return currentFadeState == FadeState.Out ? startAlpha - alpha : alpha;
        }

        private void SetAlphaForAllElements(float alpha)
        {
            for (int i = 0, length = fadingElements.Length; i < length; i++)
            {
                SetAlphaToFadeElement(fadingElements[i], alpha);

            }
        }

        private void SetAlphaToFadeElement(CanvasGroup canvasGroup, float alpha)
        {
            if (canvasGroup != null)
            {
                canvasGroup.alpha = alpha;
            }
        }

        private void SwitchFadeState()
        {
            currentFadeState = currentFadeState == FadeState.Out ? FadeState.In : FadeState.None;
            fadeTimer = 0;
        }

        private void SetStartAlphas()
        {
            for (int i = 0, length = fadingElements.Length; i < length; i++)
            {
                startAlphas[i] = fadingElements[i].alpha;
            }
        }

        private enum FadeState
        {
            None,
            Out,
            In
        }
    }
}
