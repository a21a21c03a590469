/*
 * ScriptableObject asset describing a bonus: its id, linked skin, localized header key and where
 * its popup appears. Its runtime state comes only from Setup with the remaining play count.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BonusData", menuName = "Settings/Achievements/BonusData")]
    public class BonusData : ScriptableObject
    {
        public enum ShowPopupType
        {
            InMainMenu,
            OnEndGame
        }

        [Header("Settings")]
        [SerializeField]
        private int id;

        [SerializeField]
        private SkinData skinData;

        [Header("Text")]
        [SerializeField]
        private string bonusHeaderTextKey;

        [SerializeField, Header("Popup settings")]
        private ShowPopupType showPopupType;

        public int Id => id;
        public SkinData SkinData => skinData;
        /// <summary>
        /// Looked up in the localization database on every read.
        /// </summary>
        public string BonusHeaderText => LocalizationDataBase.Instance.GetValueByKey(bonusHeaderTextKey);

        public bool IsEnabled { get; private set; }

        public int LeftPlayCount { get; private set; }

        public ShowPopupType ShowType => showPopupType;

        public void Setup(int leftPlayCount)
        {
            LeftPlayCount = leftPlayCount;
            // Any nonzero count enables the bonus, including a negative one. For example, Setup(3)
            // gives enabled with 3 plays left, and Setup(0) gives disabled.
            IsEnabled = leftPlayCount != 0;
        }
    }
}
