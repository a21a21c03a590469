/*
 * Drives one inventory slot in the UI: a state machine over PlayerInventoryCellState decides which
 * images show, at what alpha, and whether the button reacts. Setup must run first, since almost
 * every other method reads the stored UISettings. SetItemSprite caches the item sprite, and it is
 * shown only in states that hold a ready or blocked item. The progress bar shows either remaining
 * uses as a fraction or, while a timed effect is active, a countdown that Update ticks each frame.
 * Accepted clicks raise OnCellClicked, and in the active-usable state a delay must pass between
 * clicks.
 */
using System;
using Valdalia.Utility;
using Coffee.UIExtensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Valdalia
{
    public class InventoryCell : MonoBehaviour, IInventoryCell
    {
        private const string Tag = "InventoryCell";

        private const int EmptyItemLevel = 0;
        private const float WidthToHeightRatio = 1.533f;

        [SerializeField]
        [Header("Images")]
        private Image pickUpImage;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private Image progressBarImage;

// Images canvas groups

        [SerializeField]
        [Header("Images Canvas Groups")]
        private CanvasGroup pickUpImageCanvasGroup;

        [SerializeField]
        private CanvasGroup backgroundCanvasGroup;

        [SerializeField]
        private CanvasGroup progressBarCanvasGroup;


//     Buttons

        [SerializeField]
        [Header("Buttons")]
        private Button cellButton;

// Shiny Components

        [SerializeField]
        [Header("Shiny components")]
        private UIShiny outerUIShiny;

        [SerializeField]
        private UIShiny innerUIShiny;

        
        [SerializeField]
        [Header("Helpers")]
        private UIEffectFadeHelper uiEffectFadeHelper;

        private UISettings uiSettings;

        private RectTransform cachedRectTransform;

        /// <summary>
        /// Set while the pop scale tween runs and cleared by its OnComplete, so a second item or
        /// state change doesn't start an overlapping tween.
        /// </summary>
        private bool isScaleAnimationPlaying;

        /// <summary>
        /// Still holds the previous state while SetCurrentCellState's switch runs; it is
        /// overwritten only after the switch, and the ReadyToUse case relies on that.
        /// </summary>
        private PlayerInventoryCellState currentCellState;

        /// <summary>
        /// Kept as floats so remain / total gives a fraction: 3 of 4 uses gives 0.75 instead of the
        /// 0 that integer division would give.
        /// </summary>
        private float totalNumberOfUse;
        private float remainNumberOfUse;

        /// <summary>
        /// The countdown ticks only when both flags are true; a state turns on the first and
        /// SetBarAnimationTime turns on the second, in either order.
        /// </summary>
        private bool isBarAnimationActive;
        private bool isBarAnimationTimeSet;

        private float totalTimeOfBarAnimation;
        private float currentTimeOfBarAnimation;
        private bool isEnabledProgressBarForItems;

        /// <summary>
        /// Sprite for the current item, put on the image when the state becomes
        /// ContainsItemReadyToUse; EmptyItemSprite resets it to the empty sprite.
        /// </summary>
        private Sprite cachedItemSprite;
        private bool isFadeStarted;

        /// <summary>
        /// Earliest Time.time at which a click counts in ContainsActiveItemWhichCanBeUsed.
        /// </summary>
        private float timeToClick;

        /// <summary>
        /// Follows the cell state, not whether cellButton is enabled.
        /// </summary>
        public bool IsButtonActive => IsCellCanBePressed();
        
        public event Action OnCellClicked;
        
        private void Awake()
        {
            cellButton.onClick.AddListener(ClickCellActions);
            cachedRectTransform = GetComponent<RectTransform>();

            // The image stays enabled but its canvas group starts at alpha 0, so the state switch
            // alone decides whether it is visible.
            pickUpImage.enabled = true;

            SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, 0.0f);
        }

        private void Update()
        {
            if (isBarAnimationActive && isBarAnimationTimeSet)
            {
                TickBarAnimation(Time.deltaTime);
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
        
        public void Setup(UISettings uiSettings)
        {
            this.uiSettings = uiSettings;
            
            // Level 0 falls through to the empty colour in SetItemLevel.
            SetItemLevel(EmptyItemLevel);
            EmptyItemSprite();

            // The fade helper gets the fade timings and the two canvas groups it fades; with no
            // helper assigned the call is skipped.
            uiEffectFadeHelper.IfNotNull()?.Setup(uiSettings.FadeOutEffectTime,
                uiSettings.FadeInEffectTime,
                pickUpImageCanvasGroup,
                backgroundCanvasGroup);
        }

        public void SetItemSprite(Sprite pickUpSprite)
        {
            cachedItemSprite = pickUpSprite;
            // In other states the sprite is only cached; SetCurrentCellState shows it on entering
            // ContainsItemReadyToUse.
            if (currentCellState == PlayerInventoryCellState.ContainsItemReadyToUse)
            {
                pickUpImage.sprite = pickUpSprite;

                if (!isScaleAnimationPlaying)
                {
                    BeginAnimation();
                }
            }
            else if (currentCellState == PlayerInventoryCellState.ContainsItemButBlocked)
            {
                pickUpImage.sprite = pickUpSprite;
            }
        }

        public void SetItemLevel(int level)
        {
            var color = uiSettings.InventoryButtonColorEmpty;
            // Only levels 1 and 2 have their own colours; 0, negatives and anything above 2 get
            // the empty colour.
            if (level == 1)
            {
                color = uiSettings.InventoryButtonColorLvl1;
            }
            else if (level == 2)
            {
                color = uiSettings.InventoryButtonColorLvl2;
            }

            if (backgroundImage != null)
            {
                backgroundImage.color = color;
            }
        }

        /// <summary>
        /// Resets the countdown to its full length; Update starts ticking once StartBarAnimation
        /// has also run, for example from the ContainsActiveItem states.
        /// </summary>
        public void SetBarAnimationTime(float barAnimationTime)
        {
            isBarAnimationTimeSet = true;
            totalTimeOfBarAnimation = barAnimationTime;
            currentTimeOfBarAnimation = barAnimationTime;
        }

        public void ResetBarAnimationTime()
        {
            // Clearing the flag stops Update from ticking; the fill amount is left as it is.
            isBarAnimationTimeSet = false;
            totalTimeOfBarAnimation = 0.0f;
            currentTimeOfBarAnimation = 0.0f;
            
        }

        public void RemoveItemSprite()
        {
            pickUpImage.sprite = uiSettings.InventoryCellEmptyItemSprite;
            SetItemLevel(EmptyItemLevel);
        }

        public void SetSelected(bool isSelected)
        {
            if (progressBarImage != null)
            {
                progressBarImage.sprite = isSelected
                    ? uiSettings.InventoryCellSelectedOuterButtonSprite
                    : uiSettings.InventoryCellNonSelectedOuterButtonSprite;
            }
        }

        public void SetButtonActive(bool isActive)
        {
            cellButton.enabled = isActive;
        }

        public void SetState(PlayerInventoryCellState playerInventoryCellState)
        {
            SetCurrentCellState(playerInventoryCellState);
        }

        public void SetTotalNumberOfUse(int totalNumberOfUse)
        {
            this.totalNumberOfUse = totalNumberOfUse;
            UpdateProgressBarForItems();
        }

        public void SetRemainNumberOfUse(int remainNumberOfUse)
        {
            this.remainNumberOfUse = remainNumberOfUse;
            UpdateProgressBarForItems();
        }

        private void SetImageCanvasGroupAlpha(CanvasGroup imageCanvasGroup, float alpha)
        {
            imageCanvasGroup.alpha = alpha;
        }

        private void BeginAnimation()
        {
            AnimationCurve animationCurve = uiSettings.InventoryCellScaleCurve;
            if (animationCurve != null && animationCurve.keys.Length > 0)
            {
                isScaleAnimationPlaying = true;

                // The tween length is the time of the curve's last key, so a curve ending at 0.4
                // gives a 0.4 s tween, and the same curve is used as the ease.
                Keyframe lastKeyFrame = animationCurve.keys.LastItem();
                float animationTime = lastKeyFrame.time;
                float animationScaleAmplitude = uiSettings.InventoryCellScaleAmplitude;

                cachedRectTransform.DOScaleX(animationScaleAmplitude, animationTime)
                    .SetEase(animationCurve);

                // Keeps a mirrored Y scale mirrored: with localScale.y = -1 and amplitude 1.2 the
                // target is -1.2. A zero Y scale is treated as positive.
                var signY = Math.Sign(cachedRectTransform.localScale.y);
                if (signY == 0)
                {
                    signY = 1;
                }
                
                // Only the Y tween clears the playing flag; both tweens share the same duration.
                cachedRectTransform.DOScaleY(animationScaleAmplitude * signY, animationTime)
                    .SetEase(animationCurve)
                    .OnComplete(() => { isScaleAnimationPlaying = false; });

                // Both shine effects run for the tween's duration, so the glow and the pop finish
                // together.
                PlayShiny(outerUIShiny, animationTime);
                PlayShiny(innerUIShiny, animationTime);
            }
        }

        private void PlayShiny(UIShiny uiShiny, float duration)
        {
            uiShiny.duration = duration;
            uiShiny.Play();
        }

        private void SetCurrentCellState(PlayerInventoryCellState playerInventoryCellState)
        {
            switch (playerInventoryCellState)
            {
                // Locked shows the locked sprite at the locked alpha with the progress bar hidden.
                case PlayerInventoryCellState.Locked:
                    EnableButton(false);
                    pickUpImage.sprite = uiSettings.InventoryCellLockedSprite;

                    var alpha = uiSettings.LockedCellAlpha;
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 0.0f);
                    break;

                // Empty also clears the cached item sprite and turns off the uses bar, so an old
                // item can't reappear on a later ReadyToUse.
                case PlayerInventoryCellState.Empty:
                    EnableButton(false);
                    StopBarAnimation();
                    EnableProgressBarForItems(false);
                    EmptyItemSprite();
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, 0.0f);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, 1.0f);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 0.0f);
                    break;

                // Ends any countdown and sets the fill back to 1, then shows the remaining uses as
                // a fraction.
                case PlayerInventoryCellState.ContainsItemReadyToUse:
                    EnableButton(true);
                    StopBarAnimation();
                    pickUpImage.sprite = cachedItemSprite;
                    EnableProgressBarForItems(true);
                    UpdateProgressBarForItems();
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, 1.0f);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, 1.0f);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 1.0f);
                    // Coming back from ContainsItemButBlocked skips the pop, so only a newly ready
                    // item animates.
                    if (currentCellState != PlayerInventoryCellState.ContainsItemButBlocked && !isScaleAnimationPlaying)
                    {
                        BeginAnimation();
                    }
                    
                    break;

                // Blocked keeps the current sprite but dims the item and background; the bar stays
                // fully visible.
                case PlayerInventoryCellState.ContainsItemButBlocked:
                    EnableButton(false);
                    alpha = uiSettings.LockedCellAlpha;
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 1.0f);
                    break;

                case PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed:
                    EnableButton(true);
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, 1.0f);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, 1.0f);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 1.0f);
                    // Starts the click delay: entering at Time.time 10 with a 0.5 s delay ignores
                    // clicks until after 10.5.
                    timeToClick = Time.time + uiSettings.ButtonClickDelayForActiveState;
                    StartBarAnimation();
                    break;
                
                // Dimmed and not clickable while the timed bar counts down.
                case PlayerInventoryCellState.ContainsActiveItem:
                    EnableButton(false);
                    alpha = uiSettings.LockedCellAlpha;
                    SetImageCanvasGroupAlpha(pickUpImageCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(backgroundCanvasGroup, alpha);
                    SetImageCanvasGroupAlpha(progressBarCanvasGroup, 1.0f);
                    StartBarAnimation();
                    break;

                default:
                    break;
            }

            currentCellState = playerInventoryCellState;
        }

        private void StartBarAnimation()
        {
            isBarAnimationActive = true;
        }

        private void StopBarAnimation()
        {
            StopFade();
            isBarAnimationActive = false;
            // Reset to full so the bar doesn't stay partly drained after a countdown is cut short.
            progressBarImage.fillAmount = 1.0f;
        }

        private void TickBarAnimation(float deltaTime)
        {
            // Fill is the share of time left: a 5 s effect after 4 s has 1 s left, giving 0.2.
            // Clamp01 holds it at 0 once time runs past the end.
            currentTimeOfBarAnimation -= deltaTime;
            var amount = Mathf.Clamp01(currentTimeOfBarAnimation / totalTimeOfBarAnimation);
            progressBarImage.fillAmount = amount;

            // The fade starts once, when the remaining time drops to the configured threshold.
            if (!isFadeStarted && IsFadeNeeded())
            {
                StartFade();
            }

            // At zero both flags clear, so another SetBarAnimationTime and StartBarAnimation are
            // needed before it ticks again.
            if (amount == 0.0f)
            {
                isBarAnimationTimeSet = false;
                isBarAnimationActive = false;
                StopFade();
            }
        }

        private bool IsFadeNeeded()
        {
            return currentTimeOfBarAnimation <= uiSettings.TimeBeforeEndEffectToBeginFade;
        }
        
        private void StartFade()
        {
            isFadeStarted = true;
            uiEffectFadeHelper.IfNotNull()?.StartFade();
        }

        private void StopFade()
        {
            isFadeStarted = false;
            uiEffectFadeHelper.IfNotNull()?.StopFade(true);
            
        }

        private void EnableButton(bool isEnabled)
        {
            cellButton.enabled = isEnabled;
        }

        private void EmptyItemSprite()
        {
            cachedItemSprite = uiSettings.InventoryCellEmptyItemSprite;
            pickUpImage.sprite = cachedItemSprite;
        }

        private void EnableProgressBarForItems(bool isEnabled)
        {
            isEnabledProgressBarForItems = isEnabled;
        }

        private void UpdateProgressBarForItems()
        {
            // Skipped while the countdown runs so the use count doesn't overwrite it, and skipped
            // when total is 0 to avoid dividing by zero.
            if (isEnabledProgressBarForItems && !isBarAnimationActive && totalNumberOfUse != 0.0f)
            {
                float fillAmount = remainNumberOfUse / totalNumberOfUse;

                progressBarImage.fillAmount = fillAmount;
            }
        }

        private bool IsCellCanBePressed()
        {
            return currentCellState == PlayerInventoryCellState.ContainsItemReadyToUse ||
                   currentCellState == PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed;
        }

        private void ClickCellActions()
        {
            // The state must allow a click and, in the active-usable state, the delay must also
            // have passed.
            if (IsCellCanBePressed() && IsTimeToClick())
            {
                GameLogger.Debug("InventoryCell InventoryCell clicked");
                UpdateTimeToClick();
                OnCellClicked?.Invoke();
            }
        }

        private bool IsTimeToClick()
        {
            // Only ContainsActiveItemWhichCanBeUsed is rate-limited; clicks in
            // ContainsItemReadyToUse pass at once.
            return currentCellState != PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed
                   || Time.time > timeToClick;
        }

        private void UpdateTimeToClick()
        {
            // Each accepted click in the active-usable state restarts the delay.
            if (currentCellState == PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed)
            {
                timeToClick = Time.time + uiSettings.ButtonClickDelayForActiveState;
            }
        }
    }
}
