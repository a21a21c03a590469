/*
 * Base for special ability assets: subclasses implement Apply on a player, and Description looks
 * up the localized text for descriptionKey each time it is read.
 */
using UnityEngine;
using LocalizationDataBase = Valdalia.Localization.LocalizationDataBase;

namespace Valdalia {
    public abstract class SpecialAbilityData : BaseObjectData {
        [Header("SpecialAbilityData")] [SerializeField]
        private string descriptionKey;

        public abstract void Apply(ValdaliaPlayer player);

        public string Description => LocalizationDataBase.Instance.GetValueByKey(descriptionKey);
    }
}
