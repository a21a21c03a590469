/*
 * Asset configuring the skin library screen: the cell prefab, the alpha for locked cells, and the
 * tween time and ease for enabling. The header texts are localization keys, looked up in
 * LocalizationDataBase on every read. GetSlotsColor maps a slot count to one of three colors using
 * two thresholds. GetClassColor maps each known SkinClassType to its own color and throws for any
 * other value.
 */
using System;
using Valdalia.Localization;
using Valdalia.UI.SkinLibrary;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "SkinLibraryScreenSettings", menuName = "Settings/UI/SkinLibraryScreenSettings")]
    public class SkinLibraryScreenSettings : ScriptableObject
    {
        /// <summary>
        /// Prefixes the message of the exception thrown by GetClassColor.
        /// </summary>
        private const string Tag = nameof(SkinLibraryScreenSettings);
        
        [Header("Scroll settings")] 
        [SerializeField] private SkinLibraryCell scrollCellPrefab = null;
        
        [Header("Skin cell settings")]
        [SerializeField] [FormerlySerializedAs("lockedCellAlpha")] private float lockedCellAlpha = .3f;
        
        [Header("Parameter slots settings")] 
        [SerializeField] private int baseSlotsCount = 0;
        [SerializeField] private int legendarySlotsCount = 0;

        [Space] [SerializeField] private Color baseSlotsColor;
        [SerializeField] private Color specialSlotsColor;
        [SerializeField] private Color legendarySlotsColor;
        
        [Header("Class colors")] 
        [SerializeField] private Color protozoaColor;
        [SerializeField] private Color improvedColor;
        [SerializeField] private Color geneActivatedColor;
        [SerializeField] private Color geneModifiedColor;
        
        [Header("Tween settings")]
        [SerializeField] private float enableTweenTime = 1f;
        [SerializeField] private Ease enableEase = Ease.OutCubic;
        
        [Header("Skin View Texts")] 
        [SerializeField] private string specialAbilityHeaderTextKey = null;
        /// <summary>
        /// Used as a key, like the fields named with Key, by StartAbilityHeaderText.
        /// </summary>
        [SerializeField] private string startAbilitySlotHeaderText = null;
        [SerializeField] private string skinAbilitySlotHeaderTextKey = null;
        [SerializeField] private string skinEffectSlotHeaderTextKey = null;
        [SerializeField] private string achievementProgressHeaderTextKey = null;

        public SkinLibraryCell ScrollCellPrefab => scrollCellPrefab;
        public float LockedCellAlpha => lockedCellAlpha;
        public string StartAbilityHeaderText => LocalizationDataBase.Instance.GetValueByKey(startAbilitySlotHeaderText);
        public string SpecialAbilityHeaderText => LocalizationDataBase.Instance.GetValueByKey(specialAbilityHeaderTextKey);
        public string SkinAbilitySlotHeaderText => LocalizationDataBase.Instance.GetValueByKey(skinAbilitySlotHeaderTextKey);
        public string SkinEffectSlotHeaderText => LocalizationDataBase.Instance.GetValueByKey(skinEffectSlotHeaderTextKey);
        public string AchievementProgressHeaderText => LocalizationDataBase.Instance.GetValueByKey(achievementProgressHeaderTextKey);
        public float EnableTweenTime => enableTweenTime;
        public Ease EnableEase => enableEase;

        /// <summary>
        /// The legendary check runs first, so when the thresholds overlap, legendary wins. For
        /// example, with base 2 and legendary 5: a count of 1 or 2 gives the base color, 3 or 4 the
        /// special color, and 5 or more the legendary color. With both left at 0, any count of 0 or
        /// more gives the legendary color.
        /// </summary>
        public Color GetSlotsColor(int slotsCount)
        {
            if (slotsCount >= legendarySlotsCount)
            {
                return legendarySlotsColor;
            }

            if (slotsCount <= baseSlotsCount)
            {
                return baseSlotsColor;
            }

            return specialSlotsColor;
        }
        
        /// <summary>
        /// Only the four listed classes have colors. Any other value, including one added to the
        /// enum later, throws ArgumentOutOfRangeException with the Tag prefix.
        /// </summary>
        public Color GetClassColor(SkinClassType type)
        {
            switch (type)
            {
                case SkinClassType.Protozoa:
                    return this.protozoaColor;
                case SkinClassType.Improved:
                    return this.improvedColor;
                case SkinClassType.GeneActivated:
                    return this.geneActivatedColor;
                case SkinClassType.GeneModified:
                    return this.geneModifiedColor;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, string.Format("{0}: Color for '{1}' not found", Tag, type));
            }
        }
    }
}
