/*
 * Holds one achievement's editor-set configuration together with its runtime progress state.
 * Callers push progress with SetProgress and completion with SetIsComplete. Readers get localized
 * header and progress strings, rebuilt on each property access. Completion is persisted through
 * GamePrefs, and that stored record also decides when OnComplete fires, so it fires once per
 * achievement id.
 */
using System;
using UnityEngine;
using Valdalia.Localization;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "AchievementData", menuName = "Settings/Achievements/AchievementData")]
    public class AchievementData : ScriptableObject
    {
        [SerializeField] private int achievementId = -1;
        [SerializeField] private string achievementHeaderText;
        [SerializeField] private string achievementProgressText;
        [SerializeField] private bool isHidden;
        [SerializeField] private bool isAdAchievement;

        private const string FirstReplaceableString = "<0>";
        private const string SecondReplaceableString = "<1>";

        /// <summary>
        /// Runtime only and not serialized; SetProgress fills it, and it supplies the &lt;1&gt;
        /// value in the progress text.
        /// </summary>
        private int neededProgress;
        public event Action<int> OnComplete;

        public int AchievementId => achievementId;

        public string AchievementHeaderText =>
            LocalizationDataBase.Instance.GetValueByKey(achievementHeaderText);

        public string AchievementProgressText => GetFormattedProgressText();

        public bool IsHidden => isHidden;

        public bool IsComplete { get; private set; }

        public int CurrentProgress { get; private set; }

        public bool IsAdAchievement => isAdAchievement;

        public void SetProgress(int currentProgress, int neededProgress)
        {
            CurrentProgress = currentProgress;
            this.neededProgress = neededProgress;
        }

        /// <summary>
        /// OnComplete fires only when marking complete while GamePrefs has not yet recorded this
        /// id. Later calls, or passing false, just set the in-memory flag.
        /// </summary>
        public void SetIsComplete(bool isComplete)
        {
            IsComplete = isComplete;

            if (IsComplete && !GamePrefs.GetAchievementComplete(achievementId))
            {
                GamePrefs.SetAchievementComplete(achievementId, true);
                OnComplete?.Invoke(achievementId);
            }
        }

        public void SetIsHidden(bool isHidden)
        {
            this.isHidden = isHidden;
        }

        /// <summary>
        /// Clears only the progress pair; IsComplete and the GamePrefs record stay as they are.
        /// </summary>
        public void ResetValues()
        {
            CurrentProgress = 0;
            neededProgress = 0;
        }

        private string GetFormattedProgressText()
        {
            if (string.IsNullOrEmpty(achievementProgressText))
            {
                return string.Empty;
            }

            // With a localized value "Collect <0> of <1>", CurrentProgress 3 and neededProgress 10
            // give "Collect 3 of 10".
            return LocalizationDataBase.Instance.GetValueByKey(achievementProgressText)
                .Replace(FirstReplaceableString, CurrentProgress.ToString())
                .Replace(SecondReplaceableString, neededProgress.ToString());
        }
    }
}
