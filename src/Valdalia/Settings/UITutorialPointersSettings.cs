/*
 * Inspector asset for tutorial pointers. It holds display and fade durations for effect pictogram
 * and inventory cell pointers, horizontal offsets for pick-up and drop pointers, and four texts
 * resolved through localization.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "UITutorialPointersSettings", menuName = "Settings/UI/UITutorialPointersSettings")]
    public class UITutorialPointersSettings : ScriptableObject
    {
        private const string Tag = "UIPointersSettings";
         
        [Header("Effects Pictoram Duration settings")]
        [SerializeField] 
        private float effectPictogramCellPointerDuration;
        [SerializeField] 
        private float effectPictogramCellPointerFadeOutTime;

        /// <summary>
        /// Inventory pointers have separate durations for the text and the arrow, plus a fade-out.
        /// All duration fields read 0 until they are set on the asset.
        /// </summary>
        [Header("Inventory Duration settings")]
        [SerializeField] 
        private float inventoryCellPointerTextDuration;
        [SerializeField]
        private float inventoryCellPointerArrowDuration;
        [SerializeField] 
        private float inventoryCellPointerFadeOutDuration;

        /// <summary>
        /// Both offsets default to negative values, -2 for pick-up and -2.5 for drop, so the drop
        /// value is 0.5 lower by default.
        /// </summary>
        [Header("Offset settings")]
        [SerializeField] 
        private float xOffsetOfPointerForPickUp = -2f;
        [SerializeField] 
        private float xOffsetOfPointerForDrop = -2.5f;

        /// <summary>
        /// These fields hold localization keys. The text getters resolve them through
        /// LocalizationDataBase.Instance on every read and do not cache the text.
        /// </summary>
        [Header("Pointers text settings")]
        [SerializeField] 
        private string pointerPickUpText;
        [SerializeField] 
        private string pointerDropsText;
        [SerializeField]
        private string effectPictogramCellText;
        [SerializeField]
        private string inventoryCellText;

        public float EffectPictogramCellPointerDuration => effectPictogramCellPointerDuration;
        public float EffectPictogramCellPointerFadeOutTime => effectPictogramCellPointerFadeOutTime;
        public float InventoryCellPointerTextDuration => inventoryCellPointerTextDuration;
        public float InventoryCellPointerArrowDuration => inventoryCellPointerArrowDuration;
        public float InventoryCellPointerFadeOutDuration => inventoryCellPointerFadeOutDuration;
        public string PointerPickUpText => LocalizationDataBase.Instance.GetValueByKey(pointerPickUpText);
        public string PointerDropsText => LocalizationDataBase.Instance.GetValueByKey(pointerDropsText);
        public string EffectPictogramCellText => LocalizationDataBase.Instance.GetValueByKey(effectPictogramCellText);
        public string InventoryCellText => LocalizationDataBase.Instance.GetValueByKey(inventoryCellText);
        public float XOffsetOfPointerForPickUp => xOffsetOfPointerForPickUp;
        public float XOffsetOfPointerForDrop => xOffsetOfPointerForDrop;
    }
}
