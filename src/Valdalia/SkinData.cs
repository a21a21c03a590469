/*
 * ScriptableObject asset holding a skin's visuals, slot counts and abilities, plus the achievement
 * and bonus ids that gate it, where -1 means not set. The material is exposed as a lazily
 * instantiated copy, so runtime changes such as opacity leave the referenced asset material alone.
 * ResetSkin sets opacity back to 1 on that copy using the property name in SkinMaterialConstants.
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using Valdalia.Localization;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "SkinData", menuName = "Settings/Skin/SkinData")]
    public class SkinData : ScriptableObject
    {
        [Header("Skin Data")]
        [SerializeField]
        private int skinId = -1;

        [SerializeField, ShowAssetPreview(50, 50)]
        private Material skinMaterial;

        [SerializeField, ShowAssetPreview(50, 50)]
        private Sprite skinSprite;

        [SerializeField]
        private string skinNameKey;

        [Header("Settings")]
        [SerializeField, Range(2, 4)]
        private int inventorySlotsCount = 2;

        [SerializeField]
        private SkinClassType skinClass;

        [SerializeField, Range(2, 4)]
        private int passiveSlotsCount = 2;

        [SerializeField]
        private InventoryItemData[] startAbilitiesData;

        [SerializeField]
        private SpecialAbilityData specialAbility;

        [SerializeField]
        private Color specialAbilityColor = Color.gray;

        [Header("Achievement Data")]
        [SerializeField]
        private int achievementId = -1;

        [Header("Bonus Data")]
        [SerializeField]
        private int bonusId = -1;

        [Space, SerializeField, Header("Npc settings")]
        private bool isAvailableForNpc;

        /// <summary>
        /// Unity's overloaded null check is also true after the copy is destroyed, so the getter
        /// then creates a fresh copy.
        /// </summary>
        private Material cachedMaterial;

        public int SkinId => skinId;
        public Sprite SkinSprite => skinSprite;

        public Material SkinMaterial
        {
            get
            {
                if (cachedMaterial == null)
                {
                    cachedMaterial = Instantiate(skinMaterial);
                }

                return cachedMaterial;
            }
        }

        public string SkinName => LocalizationDataBase.Instance.GetValueByKey(skinNameKey);

        public SkinClassType SkinClass => skinClass;
        public int InventorySlotsCount => inventorySlotsCount;
        public int PassiveSlotsCount => passiveSlotsCount;

        public InventoryItemData StartAbilityData
        {
            get
            {
                // Only the first configured entry is exposed. A null or empty array yields null.
                if (startAbilitiesData == null || startAbilitiesData.Length == 0)
                {
                    return null;
                }

                return startAbilitiesData.FirstItem();
            }
        }

        public SpecialAbilityData SpecialAbility => specialAbility;
        public Color SpecialAbilityColor => specialAbilityColor;

        public int AchievementId => achievementId;
        public int BonusId => bonusId;
        public bool IsNeedAchievement => achievementId != -1;
        public bool IsAvailableForNpc => isAvailableForNpc;

        public void ResetSkin()
        {
            ResetSkinsMaterialProperties();
        }

        public override string ToString()
        {
            return $"SkinId <{skinId}>, AchievementId <{achievementId}>, BonusId <{bonusId}>";
        }

        private void ResetSkinsMaterialProperties()
        {
            // Goes through SkinMaterial, so it creates the copy if none exists yet.
            SkinMaterial.SetFloat(SkinMaterialConstants.SkinAlphaPropertyName, 1f);
        }
    }

    public static class SkinMaterialConstants
    {
        /// <summary>
        /// Shader property name that ResetSkinsMaterialProperties sets to 1.
        /// </summary>
        public static string SkinAlphaPropertyName = "_Opacity";
    }
}
