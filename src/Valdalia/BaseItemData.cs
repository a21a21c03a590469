/*
 * Base for pickable item assets, adding an inventory image, a linked ability, a pick-up type and
 * localized display strings on top of spawnable object data. Both display strings are resolved
 * through LocalizationDataBase each time they are read. The two private toggles flip an editor
 * flag and clear the related override value.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia
{
    public abstract class BaseItemData : BaseSpawnableObjectData
    {
        [Header("Base Item Data")]
        [SerializeField]
        private Sprite image;

        [SerializeField]
        private AbilityData abilityData;

        [SerializeField] 
        protected PickUpType pickUpType;

        [SerializeField, HideInInspector]
        private bool isUsingItemName = false;
        [SerializeField, HideInInspector]
        private bool isUsingItemImage = false;

        public AbilityData AbilityData => abilityData;
        public Sprite Image => image;
        /// <summary>
        /// A non-empty inherited name key wins and is localized; when it is null or empty, the
        /// linked ability's Name is shown instead.
        /// </summary>
        public string Name => !string.IsNullOrEmpty(objectNameKey) ? LocalizationDataBase.Instance.GetValueByKey(objectNameKey) : abilityData.Name;
        public string PickUpType => GetPickUpTypeString();
        
        /// <summary>
        /// Converts the enum to a localization key first, then looks that key up, so the result is
        /// the translated text rather than the enum name.
        /// </summary>
        private string GetPickUpTypeString()
        {
            var stringValue = PickUpTypeHelper.TypeToString(pickUpType);
            return LocalizationDataBase.Instance.GetValueByKey(stringValue);
        }

        /// <summary>
        /// Flipping the flag also empties the name key, so Name falls back to the ability name
        /// until a new key is set.
        /// </summary>
        private void ChangeItemNameUsing()
        {
            isUsingItemName = !isUsingItemName;
            objectNameKey = string.Empty;
        }
        
        /// <summary>
        /// Flipping the flag also clears the sprite, so Image returns null until a new one is
        /// assigned.
        /// </summary>
        private void ChangeItemImageUsing()
        {
            isUsingItemImage = !isUsingItemImage;
            image = null;
        }
    }
}
