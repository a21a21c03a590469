/*
 * An editor-created asset holding the two slot cell prefabs, the exit button's localization key
 * and three slot colours. GetSlotsColor returns the four-slot colour for 4, the three-slot colour
 * for 3, and the two-slot colour for any other count, including 0, 1 or 5.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Popup.Settings
{
    [CreateAssetMenu(fileName = "SkinBonusPopupViewSettings", menuName = "Settings/UI/SkinBonusPopupViewSettings")]
    public class SkinBonusPopupViewSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Prefabs")]
        private GameObject inventoryCellPrefab;
        [SerializeField] private GameObject passiveCellPrefab;

        [Header("Texts")]
        [SerializeField] private string exitButtonTextKey;

        [SerializeField]
        [Header("Colors")]
        private Color colorForTwoSlots;
        [SerializeField] private Color colorForThreeSlots;
        [SerializeField] private Color colorForFourSlots;

        public GameObject InventoryCellPrefab => inventoryCellPrefab;
        public GameObject PassiveCellPrefab => passiveCellPrefab;
        /// <summary>
        /// Looked up on every read, not cached.
        /// </summary>
        public string ExitButtonText => LocalizationDataBase.Instance.GetValueByKey(exitButtonTextKey);

        /// <summary>
        /// For example, 4 gives colorForFourSlots and 3 gives colorForThreeSlots, while 2, 7 or -1
        /// all give colorForTwoSlots.
        /// </summary>
        public Color GetSlotsColor(int slotsCount)
        {
            if (slotsCount == 4)
            {
                return colorForFourSlots;
            }

            if (slotsCount == 3)
            {
                return colorForThreeSlots;
            }

            return colorForTwoSlots;
        }
    }
}
