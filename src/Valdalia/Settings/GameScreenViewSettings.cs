/*
 * Holds designer-set localization keys and a hint lifetime for the game screen. Each text property
 * looks up its key in the localization database on every read, so the result follows the current
 * language, while the lifetime is returned as stored.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "GameScreenViewSettings", menuName = "Settings/UI/GameScreenViewSettings")]
    public class GameScreenViewSettings : ScriptableObject
    {
        [Header("Main Hint Settings")]
        [SerializeField]
        private string mainHintTextFirstPart;
        [SerializeField]
        private string mainHintTextSecondPart;
        /// <summary>
        /// The default of 3 applies only to newly created assets; an existing asset keeps its
        /// serialized value.
        /// </summary>
        [SerializeField]
        private float mainHintTextLifeTime = 3f;

        [Header("Merge Timer")]
        [SerializeField]
        private string mergeTimerStaticText;

        [Header("BR Timer View Settings")]
        [SerializeField]
        private string brTimerViewHeaderText;
        [SerializeField]
        private string brTimerViewBottomStaticText;

        [Header("Score Settings")]
        [SerializeField]
        private string scoreStaticText;

        /// <summary>
        /// Header and SerializeField can appear in either order; the header still groups this field
        /// in the inspector.
        /// </summary>
        [SerializeField]
        [Header("Leaderboard Settings")]
        private string leaderboardTotalText;

        /// <summary>
        /// Every read goes through the localization singleton, so it has to exist before these
        /// properties are used, and a text read every frame repeats the lookup each time.
        /// </summary>
        public string MainHintTextFirstPart => Localization.LocalizationDataBase.Instance.GetValueByKey(mainHintTextFirstPart);
        public string MainHintTextSecondPart => Localization.LocalizationDataBase.Instance.GetValueByKey(mainHintTextSecondPart);
        public float MainHintTextLifeTime => mainHintTextLifeTime;
        public string MergeTimerStaticText => Localization.LocalizationDataBase.Instance.GetValueByKey(mergeTimerStaticText);
        public string BrTimerViewHeaderText => Localization.LocalizationDataBase.Instance.GetValueByKey(brTimerViewHeaderText);
        public string BrTimerViewBottomStaticText => Localization.LocalizationDataBase.Instance.GetValueByKey(brTimerViewBottomStaticText);
        public string ScoreStaticText => Localization.LocalizationDataBase.Instance.GetValueByKey(scoreStaticText);
        public string LeaderboardTotalText => Localization.LocalizationDataBase.Instance.GetValueByKey(leaderboardTotalText);
    }
}
