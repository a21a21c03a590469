/*
 * Event payload that wraps the selected SkinData together with the bonus play count and the
 * unlock-animation flag. Most properties are expression-bodied and read the skin each time they
 * are accessed instead of copying values.
 */
using System;

using UnityEngine;

namespace Valdalia
{
    public class PlayerSkinSelectedEventArgs : EventArgs
    {
        private readonly SkinData skinData;

        public bool IsNeedUnlockedAnimation { get; }
        public bool HasSpecialAbility => skinData.SpecialAbility != null;

        public int SkinId => skinData.SkinId;
        public int InventorySlotsCount => skinData.InventorySlotsCount;
        public int BonusCount { get; }
        public int PassivesSlotsCount => skinData.PassiveSlotsCount;
        public string SkinName => skinData.SkinName;

        /// <summary>
        /// SkinData returns its own instantiated material copy, created on first access.
        /// </summary>
        public Material BodySkinMaterial => skinData.SkinMaterial;
        public Sprite BodySkinSprite => skinData.SkinSprite;
        public Color SpecialAbilityColor => skinData.SpecialAbilityColor;
        /// <summary>
        /// Null when the skin has no start ability, so views must handle a missing image.
        /// </summary>
        public Sprite StartAbilityImage => skinData.StartAbilityData != null ? skinData.StartAbilityData.Image : null;

        public PlayerSkinSelectedEventArgs(SkinData skinData, int bonusCount, bool isUnlockAnimation)
        {
            this.skinData = skinData;
            IsNeedUnlockedAnimation = isUnlockAnimation;
            BonusCount = bonusCount;
        }
    }
}
