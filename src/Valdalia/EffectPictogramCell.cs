/*
 * Drives one effect icon in the effects panel. The icon has a radial progress ring that empties as
 * the effect's time runs out, a hint label with the effect name that fades in, holds and fades
 * out, a fade that begins near the end, and a scale and fade "appearing" tween. An owner calls
 * Setup once, then Prepare for each effect it shows, StartTimer to start counting, and Tick every
 * frame; it reads IsComplete to learn when the time is used up. ActivatePlaceholderBehaviour turns
 * the cell into an empty slot that can be prepared again later.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class EffectPictogramCell : MonoBehaviour
    {
        [Header("Images")]
        [SerializeField] private Image spriteImage;
        [SerializeField] private Image progressBarImage;
        [SerializeField] private Image backgroundImage;

        [Header("Canvas Groups")]
        [SerializeField] private CanvasGroup spriteImageCanvasGroup;

        [Header("Text")]
        [SerializeField] private Text hintText;

        [Header("Helpers")]
        [SerializeField] private Utility.UIEffectFadeHelper uiEffectFadeHelper;

        [Header("Appearing Animation")]
        [SerializeField] private Image appearingAnimationImage;
        [SerializeField] private CanvasGroup appearingAnimationCanvasGroup;

        /// <summary>
        /// The stages of the hint label. None means TickHintText does nothing; StartTimer enters
        /// FadeIn, and the stages then move on as FadeIn → Active → FadeOut → None.
        /// </summary>
        private enum HintTextState
        {
            None,
            FadeIn,
            Active,
            FadeOut,
        }

        private EffectPictogramsSettings effectPictogramsSettings;
        private UISettings uiSettings;

        private BaseEffectData baseEffectData;
        private RectTransform cachedRectTransform;

        /// <summary>
        /// Total seconds the effect lasts, already scaled by timeFactor. AddTime can raise it
        /// later.
        /// </summary>
        private float fullTime;
        /// <summary>
        /// Elapsed seconds. Tick keeps this value clamped to [0, fullTime].
        /// </summary>
        private float currentTime;
        /// <summary>
        /// Seconds since StartTimer. All hint label stages are measured against this value.
        /// </summary>
        private float textLifeTime;
        private HintTextState hintTextState;
        /// <summary>
        /// Set once the end-of-effect fade has started, so StartFadeCell runs only once per fade;
        /// StopFadeCell clears it.
        /// </summary>
        private bool isFadeStarted;

        private Tweener appearingAnimationScaleTweener;

        public bool IsActive { get; private set; }
        public bool IsComplete { get; private set; }
        public bool IsPlaceholder { get; private set; }
        public BaseEffectData BaseEffectData => baseEffectData;

        public Type Type { get; private set; }
        public int Level { get; private set; }
        /// <summary>
        /// Reads the cached RectTransform set in Awake, so it cannot be used before Awake has run.
        /// </summary>
        public float Heigth => cachedRectTransform.rect.height;

        private void Awake()
        {
            cachedRectTransform = GetComponent<RectTransform>();
        }

        public void Setup(UISettings uiSettings, EffectPictogramsSettings effectPictogramsSettings)
        {
            this.uiSettings = uiSettings;
            this.effectPictogramsSettings = effectPictogramsSettings;
            // The fade helper is optional. When it is present it fades spriteImageCanvasGroup with
            // the configured fade-out and fade-in times.
            ObjectExtension.IfNotNull(uiEffectFadeHelper)?.Setup(uiSettings.FadeOutEffectTime, uiSettings.FadeInEffectTime, spriteImageCanvasGroup);
        }

        /// <summary>
        /// Resets the cell for a new effect without starting the timer; the cell stays inactive
        /// until StartTimer. Example: a Duration of 10 with a timeFactor of 1.5 gives fullTime 15.
        /// </summary>
        public void Prepare(BaseEffectData baseEffectData, float timeFactor = 1f)
        {
            this.baseEffectData = baseEffectData;

            IsActive = false;
            IsComplete = false;
            IsPlaceholder = false;
            progressBarImage.enabled = true;
            Level = baseEffectData.Level;
            Type = baseEffectData.Type;
            currentTime = 0;
            fullTime = baseEffectData.Duration * timeFactor;

            var image = baseEffectData.Image;
            // Level 1 uses the level-1 color and any other level uses the level-2 color. The
            // debuff color on the next line overrides both.
            var passiveSlotColor = Level == 1 ? uiSettings.EffectPictogramColorLvl1 : uiSettings.EffectPictogramColorLvl2;
            passiveSlotColor = baseEffectData.IsDebuff ? uiSettings.EffectPictogramDebuffColor : passiveSlotColor;
            if (spriteImage != null && image != null)
            {
                spriteImage.sprite = image;
            }

            if (progressBarImage != null)
            {
                SetupProgressBar(passiveSlotColor);
            }

            if (backgroundImage != null)
            {
                backgroundImage.sprite = uiSettings.EffectPictogramOuterSprite;
                backgroundImage.color = passiveSlotColor;
            }

            if (hintText != null)
            {
                SetupHintText(baseEffectData.Name);
            }

            // The appearing tween plays on every Prepare, whether or not the timer has started.
            StartAppearingAnimation();
        }

        /// <summary>
        /// Advances the effect by one frame. Only the owner calls it, and only for active cells.
        /// </summary>
        public void Tick(float deltaTime)
        {
            currentTime += deltaTime;
            // Clamping stops a large deltaTime from overshooting. currentTime can therefore equal
            // fullTime exactly, which is what sets IsComplete below.
            currentTime = Mathf.Clamp(currentTime, 0, fullTime);

            SetProgressBarFillAmount();
            TickHintText(deltaTime);

            // Example: with fullTime 10 and TimeBeforeEndEffectToBeginFade 3, the fade starts on
            // the first tick where currentTime reaches 7.
            if (!isFadeStarted && IsTimeToFadeCell())
            {
                StartFadeCell();
            }

            if (currentTime >= fullTime)
            {
                IsComplete = true;
            }
        }

        /// <summary>
        /// Extends the effect. If the end fade has already started, it is stopped, and the next
        /// Tick starts it again once the remaining time falls inside the threshold.
        /// </summary>
        public void AddTime(float time)
        {
            fullTime += time;
            if (isFadeStarted)
            {
                StopFadeCell();
            }
        }

        /// <summary>
        /// Starts counting and restarts the hint label from a fully transparent fade-in.
        /// </summary>
        public void StartTimer()
        {
            IsActive = true;
            textLifeTime = 0f;
            hintTextState = HintTextState.FadeIn;
        }

        /// <summary>
        /// Turns the cell into an empty slot: placeholder sprites and color, no progress ring, no
        /// label. Any end fade and the scale-in tween are stopped. Prepare clears IsPlaceholder
        /// again.
        /// </summary>
        public void ActivatePlaceholderBehaviour()
        {
            IsPlaceholder = true;
            IsActive = false;

            backgroundImage.sprite = uiSettings.EffectPictogramOuterPlaceholderSprite;
            backgroundImage.color = uiSettings.EffectPictogramPlaceholderColor;
            spriteImage.sprite = uiSettings.EffectPictogramTransparencySprite;
            progressBarImage.enabled = false;
            hintText.text = string.Empty;

            StopFadeCell();
            StopAppearingAnimation();
        }

        /// <summary>
        /// Only sets the flag. The progress ring, label and fade are left as they are.
        /// </summary>
        public void CompleteImmediately()
        {
            IsComplete = true;
        }

        private void SetupProgressBar(Color color)
        {
            progressBarImage.color = color;
            progressBarImage.type = Image.Type.Filled;
            progressBarImage.fillMethod = Image.FillMethod.Radial360;
            // With a radial fill starting at the top and running counter-clockwise, a fill of 1
            // draws the full ring.
            progressBarImage.fillOrigin = (int)Image.Origin360.Top;
            progressBarImage.fillClockwise = false;
            progressBarImage.fillAmount = 1f;
        }

        private void SetProgressBarFillAmount()
        {
            // The ring shows the fraction of time left. Example: fullTime 10 and currentTime 2.5
            // give 0.75.
            progressBarImage.fillAmount = Mathf.Clamp01(1f - currentTime / fullTime);
        }

        private void SetupHintText(string text)
        {
            // The label starts invisible and stays that way until StartTimer moves it into FadeIn.
            hintTextState = HintTextState.None;
            hintText.text = text;
            SetHintTextAlpha(0);
        }

        /// <summary>
        /// Example with FadeInTime 0.5, LifeTime 2 and FadeOutTime 0.5: alpha rises from 0 to 1
        /// over 0–0.5 s, holds until 2.5 s, falls to 0 by 3.0 s, and the state then returns to
        /// None.
        /// </summary>
        private void TickHintText(float deltaTime)
        {
            if (hintTextState == HintTextState.None)
            {
                return;
            }

            textLifeTime += deltaTime;
            var allHintTextTime = effectPictogramsSettings.LifeTime;
            var fadeInTime = effectPictogramsSettings.FadeInTime;
            if (hintTextState == HintTextState.Active)
            {
                // Reaches 1 once textLifeTime ≥ fadeInTime + LifeTime. The alpha is not touched
                // here, so it stays at the 1 that FadeIn left.
                var completed = Mathf.Clamp01((textLifeTime - fadeInTime) / allHintTextTime);
                if (completed == 1)
                {
                    hintTextState = HintTextState.FadeOut;
                }
            }
            else if (hintTextState == HintTextState.FadeIn)
            {
                var completed = Mathf.Clamp01(textLifeTime / effectPictogramsSettings.FadeInTime);
                SetHintTextAlpha(completed);
                if (completed == 1)
                {
                    hintTextState = HintTextState.Active;
                }
            }
            else
            {
                // The fade-out starts where Active ended, at fadeInTime + LifeTime, and runs for
                // FadeOutTime.
                var completed = Mathf.Clamp01((textLifeTime - allHintTextTime - fadeInTime) / effectPictogramsSettings.FadeOutTime);
                SetHintTextAlpha(1 - completed);
                if (completed == 1)
                {
                    hintTextState = HintTextState.None;
                }
            }
        }

        private void SetHintTextAlpha(float alpha)
        {
            var color = hintText.color;
            color.a = alpha;
            hintText.color = color;
        }

        private bool IsTimeToFadeCell()
        {
            // True when the time left is at or below the configured lead time. An effect shorter
            // than that lead time fades from its first tick.
            return fullTime - currentTime <= uiSettings.TimeBeforeEndEffectToBeginFade;
        }

        private void StartFadeCell()
        {
            isFadeStarted = true;
            ObjectExtension.IfNotNull(uiEffectFadeHelper)?.StartFade();
        }

        private void StopFadeCell()
        {
            isFadeStarted = false;
            ObjectExtension.IfNotNull(uiEffectFadeHelper)?.StopFade(true);
        }

        private void StartAppearingAnimation()
        {
            EnableAppearingAnimationImage(true);
            StartAppearingTweenAnimation();
        }

        private void StopAppearingAnimation()
        {
            EnableAppearingAnimationImage(false);

            StopAppearingTweenAnimation();
        }

        private void EnableAppearingAnimationImage(bool isEnable)
        {
            appearingAnimationImage.enabled = isEnable;
            appearingAnimationCanvasGroup.alpha = isEnable ? 1 : 0;
        }

        private void StartAppearingTweenAnimation()
        {
            // Only the scale-in tween is stored. The scale-out and canvas fade tweens created in
            // OnComplete are not kept in a field.
            appearingAnimationScaleTweener = appearingAnimationImage.rectTransform
                .DOScale(effectPictogramsSettings.AppearingAnimationScaleInEndValue, effectPictogramsSettings.AppearingAnimationScaleInTime)
                .SetEase(effectPictogramsSettings.AppearingAnimationScaleInEase)
                .OnComplete(() =>
                {
                    // The scale-out and the canvas fade both use the scale-out time and ease, so
                    // the image shrinks and fades together.
                    appearingAnimationImage.rectTransform.DOScale(effectPictogramsSettings.AppearingAnimationScaleOutEndValue, effectPictogramsSettings.AppearingAnimationScaleOutTime)
                    .SetEase(effectPictogramsSettings.AppearingAnimationScaleOutEase);

                    appearingAnimationCanvasGroup.DOFade(effectPictogramsSettings.AppearingAnimationFadeOutValue, effectPictogramsSettings.AppearingAnimationScaleOutTime)
                    .SetEase(effectPictogramsSettings.AppearingAnimationScaleOutEase);
                });
        }

        /// <summary>
        /// Kills the stored scale-in tween, if any, so its OnComplete no longer fires.
        /// </summary>
        private void StopAppearingTweenAnimation()
        {
            if(appearingAnimationScaleTweener != null)
            {
                appearingAnimationScaleTweener.Kill();
                appearingAnimationScaleTweener = null;
            }
        }
    }
}
