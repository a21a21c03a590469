/*
 * Row in the top players table that shows a place, a name and a digit-grouped score, with a
 * background image shown only for the local player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class TopLeaderboardCell : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField] private Text playerPlaceText;
        [SerializeField] private Text playerNameText;
        [SerializeField] private Text playerScoreText;
        [SerializeField] private Image backgroundImage;
        
        /// <summary>
        /// backgroundColor is applied whether or not the background image is enabled.
        /// </summary>
        public void Setup(string playerName, int place, int score, bool isLocalCell, Color backgroundColor)
        {
            playerPlaceText.text = place.ToString();
            playerNameText.text = playerName;
            playerScoreText.text = FormatScore(score);
            backgroundImage.enabled = isLocalCell;
            backgroundImage.color = backgroundColor;
        }

        /// <summary>
        /// Groups digits with spaces, so 1234567 becomes 1 234 567.
        /// </summary>
        private string FormatScore(int score)
        {
            return $"{score:### ### ##0}";
        }
    }
}
