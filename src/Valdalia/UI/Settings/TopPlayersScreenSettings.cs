/*
 * Asset for the top players screen. It holds the background color of the local player's
 * leaderboard cell and the localization keys for the Google Play and back buttons, which are
 * looked up on every read.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "TopPlayersScreenSettings", menuName = "Settings/UI/TopPlayersScreenSettings")]
    public class TopPlayersScreenSettings: ScriptableObject
    {
        [Header("Leaderboard Cell")]
        [SerializeField] private Color leaderboardCellLocalBackgroundColor = Color.white;
        
        public Color LeaderboardCellLocalBackgroundColor => leaderboardCellLocalBackgroundColor;
        
        [SerializeField] [Header("Google Play Settings")] private string googlePlayButtonTopPlayersText;
        public string GooglePlayButtonTopPlayersText => LocalizationDataBase.Instance.GetValueByKey(googlePlayButtonTopPlayersText);
        
        [Header("Buttons")] 
        [SerializeField] private string backButtonText;
        
        public string BackButtonText => LocalizationDataBase.Instance.GetValueByKey(backButtonText);
    }
}
