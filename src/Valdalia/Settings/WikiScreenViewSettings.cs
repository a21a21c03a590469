/*
 * Configures the wiki screen. Header, empty-cell and button texts are stored as keys and
 * translated on each read. The empty-cell sprite, item entries and description-view prefab are
 * returned as stored.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "WikiScreenViewSettings", menuName = "Settings/UI/WikiScreenViewSettings")]
    public class WikiScreenViewSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Base settings")]
        private string headerText;
        [SerializeField]
        [Header("Cells settings")]
        private string emptyCellText;
        [SerializeField]
        private Sprite emptyCellSprite;
        /// <summary>
        /// Items reach callers in the order they were set in the inspector.
        /// </summary>
        [SerializeField]
        private BaseItemData[] pickUpsInfo;
        [Header("Button Settings")]
        [SerializeField]
        private string buttonText;

        [Header("Description View")]
        [SerializeField]
        private WikiDescriptionView wikiDescriptionViewPrefab;

        public string HeaderText => Localization.LocalizationDataBase.Instance.GetValueByKey(headerText);
        /// <summary>
        /// Returns the serialized array itself, not a copy, so callers share it with the asset.
        /// </summary>
        public BaseItemData[] PickUpsInfo => pickUpsInfo;
        public string EmptyCellText => Localization.LocalizationDataBase.Instance.GetValueByKey(emptyCellText);
        public Sprite EmptyCellSprite => emptyCellSprite;
        public string ButtonText => Localization.LocalizationDataBase.Instance.GetValueByKey(buttonText);
        public WikiDescriptionView WikiDescriptionViewPrefab => wikiDescriptionViewPrefab;
    }
}
