/*
 * Lists loading-screen tutorials, each pairing a scene object with a tip key, together with the
 * loading and tip label keys. The tip and the labels translate their keys through the localization
 * database each time they are read.
 */
using System;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "LoadingTutorialsSettings", menuName = "Settings/UI/LoadingTutorialsSettings")]
    public class LoadingTutorialsSettings : ScriptableObject
    {
        [Serializable]
        public class TutorialData
        {
            [SerializeField]
            private GameObject tutorialGameObject;
            [SerializeField]
            private string tutorialTip;

            public GameObject TutorialGameObject => tutorialGameObject;
            /// <summary>
            /// The key is translated on each read, so a language change shows up the next time the
            /// tip is fetched.
            /// </summary>
            public string TutorialTip => Localization.LocalizationDataBase.Instance.GetValueByKey(tutorialTip);
        }

        [Header("Settings")]
        [SerializeField]
        private TutorialData[] tutorialDataArray;
        [Header("Text")]
        [SerializeField]
        private string loadingLabel;
        [SerializeField]
        private string tipLabel;

        /// <summary>
        /// Returns the serialized array itself rather than a copy, so changes made by callers alter
        /// the asset's data.
        /// </summary>
        public TutorialData[] TutorialDataArray => tutorialDataArray;
        public string LoadingLabel => Localization.LocalizationDataBase.Instance.GetValueByKey(loadingLabel);
        public string TipLabel => Localization.LocalizationDataBase.Instance.GetValueByKey(tipLabel);
    }
}
