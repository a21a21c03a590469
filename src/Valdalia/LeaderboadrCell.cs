/*
 * Shows one leaderboard row: name, place and score texts plus a highlight background for the local
 * player. When a name is set, its preferred width is measured with a TextGenerator using the name
 * text's settings. A separate dots text is shown when that width exceeds the width of the name
 * rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class LeaderboadrCell : MonoBehaviour
    {
        private const string DefaultString = "...";

        [SerializeField]
        [Header("UI Components")]
        private Text playerName;

        [SerializeField]
        private Text playerPlace;

        [SerializeField]
        private Text playerScore;

        [SerializeField]
        private Text dotsText;

        [SerializeField]
        [Header("Background")]
        private Image backgroundImage;

        private RectTransform cachedPlayerNameRectTransform;

        /// <summary>
        /// The generation settings are captured once, at the first SetName, from the rect size at
        /// that moment, and reused for every later measurement.
        /// </summary>
        private bool isTextGenSettingsInstalled;
        private TextGenerator playerNameTextGenerator;
        private TextGenerationSettings playerNameTextGenSettings;

        private void Awake()
        {
            cachedPlayerNameRectTransform = playerName.rectTransform;
            dotsText.text = DefaultString;
            // Rows start without the local-player highlight.
            SetIsLocalCell(false);
        }

        public void SetName(string value)
        {
            playerName.text = value;

            if (!isTextGenSettingsInstalled)
            {
                SetupTextGenerator();
            }

            // A preferred width of 220 px in a 180 px rect shows the dots; 150 px hides them.
            bool shouldShowDots = CalculateLengthOfText(value) > cachedPlayerNameRectTransform.rect.width;

            EnableDotsText(shouldShowDots);
        }

        public void SetPlace(string value)
        {
            playerPlace.text = value;
        }

        public void SetScore(string score)
        {
            playerScore.text = score;
        }

        public void SetEmpty()
        {
            SetCellTexts(string.Empty);
        }

        public void SetDefault()
        {
            SetCellTexts(DefaultString);
        }

        public void SetIsLocalCell(bool isLocal)
        {
            backgroundImage.enabled = isLocal;
        }

        private void SetCellTexts(string text)
        {
            playerName.text = text;
            playerPlace.text = text;
            playerScore.text = text;
            // Blank and placeholder rows never show the overflow dots.
            EnableDotsText(false);
        }

        private void EnableDotsText(bool isEnabled)
        {
            dotsText.enabled = isEnabled;
        }

        private void SetupTextGenerator()
        {
            playerNameTextGenerator = new TextGenerator();
            playerNameTextGenSettings = playerName.GetGenerationSettings(
                cachedPlayerNameRectTransform.rect.size);

            isTextGenSettingsInstalled = true;
        }

        private float CalculateLengthOfText(string text)
        {
            return playerNameTextGenerator.GetPreferredWidth(text, playerNameTextGenSettings);
        }
    }
}
