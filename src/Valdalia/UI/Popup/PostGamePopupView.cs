/*
 * End-of-match panel that fills its texts from injected PostGamePopupSettings and plays a chained
 * reveal. Awake already reads the settings, so Construct must run before Awake. The setters only
 * store values or write text. StartAnimation scales and fades the texts in while the place counts
 * down. The place animation's completion starts the score count-up, and the score completion shows
 * the buttons. Hide destroys the whole object, and both buttons call Hide before their own action.
 */
using System;
using Valdalia.UI.Popup.Settings;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia.UI.Popup
{
    public class PostGamePopupView: View, IPostGamePopupView
    {
        [SerializeField] [Header("Text")] private Text headerText = null;
        [SerializeField] private Text complimentText = null;
        [SerializeField] private Text achievementHeaderText = null;
        [SerializeField] private Text achievementBottomText = null;

        [SerializeField] [Header("Text General")] private CanvasGroup textCanvasGroup = null;
        [SerializeField] private RectTransform textRectTransform = null;
        [SerializeField] private Text placeStaticTextLabel = null;
        [SerializeField] private Text scoreStaticTextLabel = null;

        [SerializeField] [Header("Place")] private UINumberAnimation placeUINumberAnimation = null;
        [SerializeField] private Text placeSeparatorText = null;
        [SerializeField] private Text totalPlaceText = null;
        
        [SerializeField] [Header("Score")] private UINumberAnimation scoreUINumberAnimation = null;

        [Header("Buttons")] 
        [SerializeField] private Button firstButton = null;
        [SerializeField] private Button secondButton = null;
        
        [SerializeField] private CanvasGroup buttonsCanvasGroup = null;
        [SerializeField] private RectTransform buttonsRectTransform = null;

        /// <summary>
        /// Null until Construct runs; nearly every method dereferences it.
        /// </summary>
        private PostGamePopupSettings postGamePopupSettings = null;
        private int currentPlace = 0;
        private int totalPlace = 0;
        /// <summary>
        /// Derived in SetPlace and used as the duration of the place count.
        /// </summary>
        private float placeAnimationTime = 0f;
        private int currentScore = 0;
        /// <summary>
        /// Cleared by DisableButtons and checked only when the score animation finishes.
        /// </summary>
        private bool isNeedShowButtons = true;

        /// <summary>
        /// Raised at the end of the score animation even when DisableButtons has suppressed the
        /// buttons.
        /// </summary>
        public event Action OnButtonsWillShow;

        [Zenject.Inject]
        public void Construct(PostGamePopupSettings postGamePopupSettings)
        {
            this.postGamePopupSettings = postGamePopupSettings;
        }

        /// <summary>
        /// The three prepare steps put texts, buttons and counters into their starting state. They
        /// must run before StartAnimation, which tweens from these values.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            PrepareTexts();
            PrepareButtons();
            PrepareUINumberAnimations();
        }

        /// <summary>
        /// Destroys instead of deactivating, so a hidden popup cannot be shown again and held
        /// references become destroyed objects.
        /// </summary>
        public override void Hide()
        {
            Destroy(gameObject);
        }

        public void SetActiveWinHeaderText()
        {
            headerText.text = postGamePopupSettings.WinText;
        }

        public void SetActiveLoseByZoneHeaderText()
        {
            headerText.text = postGamePopupSettings.DeadByZoneText;
        }

        /// <summary>
        /// The name is appended with no separator, so any spacing must already be in the settings
        /// text.
        /// </summary>
        public void SetActiveLoseByPlayerHeaderText(string playerName)
        {
            headerText.text = postGamePopupSettings.DeadByPlayerText + playerName;
        }

        /// <summary>
        /// The duration grows with how far the place is from last. For example, place 3 of 10 with
        /// 0.2 per place gives (10 - 3) * 0.2 = 1.4 seconds, while last place gives 0. The counter
        /// runs from maxPlace down to playerPlace.
        /// </summary>
        public void SetPlace(int playerPlace, int maxPlace)
        {
            currentPlace = playerPlace;
            totalPlace = maxPlace;
            placeAnimationTime = (maxPlace - playerPlace) * postGamePopupSettings.PlaceAnimationTimePerPlace;
        }

        public void SetComplimentText(bool isWinner)
        {
            complimentText.text = isWinner ? postGamePopupSettings.WinNotificationText : postGamePopupSettings.LoseNotificationText;
        }

        public void SetScore(int score)
        {
            currentScore = score;
        }

        public void SetAchievementText(bool isSeveralAchievements)
        {
            achievementHeaderText.text = isSeveralAchievements ? postGamePopupSettings.SeveralAchievementsUnlockedHeaderText : postGamePopupSettings.OneAchievementUnlockedHeaderText;
            achievementBottomText.text = isSeveralAchievements ? postGamePopupSettings.SeveralAchievementsUnlockedBottomText : postGamePopupSettings.OneAchievementUnlockedBottomText;
        }

        /// <summary>
        /// The first button is always labelled as exit and the second as retry. Each call adds
        /// listeners, so calling it twice makes each click run the actions twice.
        /// </summary>
        public void SetButtons(Action firstButtonAction, Action secondButtonAction)
        {
            SetButtonText(firstButton, postGamePopupSettings.ExitButtonName);
            SetButtonCallback(firstButton, firstButtonAction);
            
            SetButtonText(secondButton, postGamePopupSettings.RetryButtonName);
            SetButtonCallback(secondButton, secondButtonAction);
        }

        /// <summary>
        /// Call after SetPlace and SetScore, because the chain reads the stored place, total and
        /// score when each step starts.
        /// </summary>
        public void StartAnimation()
        {
            StartTextAnimation();
        }
        
        /// <summary>
        /// Hides the buttons and makes them non-interactable at once. Because StartButtonsAnimation
        /// then skips the fade-in, EnableButtons is never called and the buttons stay disabled.
        /// </summary>
        public void DisableButtons()
        {
            isNeedShowButtons = false;
            buttonsCanvasGroup.alpha = 0f;
            buttonsCanvasGroup.interactable = false;
        }

        private void PrepareTexts()
        {
            headerText.text = string.Empty;
            complimentText.text = string.Empty;
            achievementHeaderText.text = string.Empty;
            achievementBottomText.text = string.Empty;
            
            placeSeparatorText.text = string.Empty;
            totalPlaceText.text = string.Empty;
            
            // The texts start at the configured scale and alpha, and StartTextAnimation tweens
            // both to 1.
            var textStartScale = postGamePopupSettings.TextStartScale;
            textRectTransform.localScale = new Vector3(textStartScale, textStartScale, textStartScale);
            textCanvasGroup.alpha = postGamePopupSettings.TextStartAlpha;

            placeStaticTextLabel.text = postGamePopupSettings.PlaceLabel;
            scoreStaticTextLabel.text = postGamePopupSettings.ScoreLabel;
        }

        private void PrepareButtons()
        {
            var buttonsStartScale = postGamePopupSettings.ButtonsStartScale;
            buttonsRectTransform.localScale = new Vector3(buttonsStartScale, buttonsStartScale, buttonsStartScale);
            buttonsCanvasGroup.alpha = postGamePopupSettings.ButtonsStartAlpha;
            // Buttons stay unclickable until their fade-in tween completes.
            EnableButtons(false);
        }
        
        private void EnableButtons(bool isEnable)
        {
            firstButton.enabled = isEnable;
            secondButton.enabled = isEnable;
        }

        /// <summary>
        /// Wires the chain: the place counter's completion starts the score, and the score
        /// counter's completion starts the buttons.
        /// </summary>
        private void PrepareUINumberAnimations()
        {
            placeUINumberAnimation.ResetText();
            placeUINumberAnimation.SetOnCompleteCallback(StartScoreAnimation);
            
            scoreUINumberAnimation.ResetText();
            scoreUINumberAnimation.SetOnCompleteCallback(StartButtonsAnimation);
        }

        private void SetButtonText(Button button, string buttonText)
        {
            // Takes the first Text among the button's children; if there is none, the label is
            // left as it was.
            var buttonLabel = button.GetComponentInChildren<Text>();
            
            if (buttonLabel != null)
            {
                buttonLabel.text = buttonText;
            }
        }

        private void SetButtonCallback(Button button, Action callback)
        {
            // Hide is added before the callback, so it runs first. Unity defers Destroy to the end
            // of the frame, so the callback still runs in the same click.
            button.onClick.AddListener(Hide);

            if (callback != null)
            {
                button.onClick.AddListener(callback.Invoke);    
            }
        }
        
        private void StartTextAnimation()
        {
            // The scale and alpha tweens run in parallel with the place count, because
            // StartPlaceAnimation is called immediately and not on tween completion.
            textRectTransform.DOScale(1f, postGamePopupSettings.TextAnimationTime);
            DOTween.To(
                () => textCanvasGroup.alpha, a => textCanvasGroup.alpha = a,
                1f, postGamePopupSettings.TextAnimationTime);

            StartPlaceAnimation();
        }

        private void StartPlaceAnimation()
        {
            // Counts from the total down to the player's place. The separator and total appear
            // only now, since PrepareTexts blanked them.
            placeUINumberAnimation.StartAnimation(totalPlace, currentPlace, placeAnimationTime);
            
            placeSeparatorText.text = postGamePopupSettings.PlaceSeparatorSymbol;
            totalPlaceText.text = totalPlace.ToString();
        }

        private void StartScoreAnimation()
        {
            // The score always counts up from 0 to the stored value.
            scoreUINumberAnimation.StartAnimation(0, currentScore, postGamePopupSettings.ScoreAnimationTime);
        }

        private void StartButtonsAnimation()
        {
            // Listeners are notified before the isNeedShowButtons check, so they fire whether or
            // not the buttons appear.
            OnButtonsWillShow?.Invoke();
            
            if(isNeedShowButtons)
            {
                buttonsRectTransform.DOScale(1f, postGamePopupSettings.ButtonsAnimationTime);
                // The buttons become clickable only in the OnComplete of the alpha tween, not
                // while they are fading in.
                DOTween.To(
                    () => buttonsCanvasGroup.alpha, a => buttonsCanvasGroup.alpha = a,
                    1f, postGamePopupSettings.ButtonsAnimationTime).OnComplete(EnableButtons);
            }
        }

        /// <summary>
        /// Parameterless overload so it can be passed to OnComplete, which takes a callback with no
        /// arguments.
        /// </summary>
        private void EnableButtons()
        {
            EnableButtons(true);
        }
    }
}
