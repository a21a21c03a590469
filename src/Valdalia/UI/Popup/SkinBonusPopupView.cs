/*
 * Shows a skin reward. Setup fills the name, image, material, ability marker, slot cells and
 * header text from BonusData, and keeps that data so the exit button's event can pass it back.
 * Zenject injects the settings through Construct. Awake hooks up the exit button, and Start sets
 * its localized label, so the settings must be injected before Start runs. Hide destroys the whole
 * object instead of only hiding it.
 */
using Valdalia.UI.Popup.Settings;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia.UI.Popup
{
    public class SkinBonusPopupView : View, ISkinBonusPopupView
    {
        private const string Tag = nameof(SkinBonusPopupView);

        [Header("Skin Settings")]
        [SerializeField] private Text cellNameTextLabel;
        [SerializeField] private Image cellImage;
        [SerializeField] private Image cellUniqueAbility;
        [SerializeField] private RectTransform cellInventorySlotsContainerTransform;
        [SerializeField] private RectTransform cellEffectSlotsContainerTransform;

        [Header("Bonus text")]
        [SerializeField] private Text bonusTextLabel;

        [Header("Button")]
        [SerializeField] private Button exitButton;
        [SerializeField] private Text exitButtonTextLabel;

        private SkinBonusPopupViewSettings skinBonusPopupViewSettings;
        /// <summary>
        /// Stays null until Setup runs. An exit click before Setup passes null to listeners.
        /// </summary>
        private BonusData bonusData;

        public event Action<BonusData> OnExitButtonClicked;

        [Inject]
        public void Construct(SkinBonusPopupViewSettings skinBonusPopupViewSettings)
        {
            this.skinBonusPopupViewSettings = skinBonusPopupViewSettings;
        }

        protected override void Awake()
        {
            base.Awake();

            exitButton.onClick.AddListener(ExitButtonClickedCallback);
        }

        protected override void Start()
        {
            base.Start();

            exitButtonTextLabel.text = skinBonusPopupViewSettings.ExitButtonText;
        }

        /// <summary>
        /// Overrides the base Hide and destroys the object, so a hidden popup cannot be shown
        /// again.
        /// </summary>
        public override void Hide()
        {
            Destroy(gameObject);
        }

        public void Setup(BonusData bonusData)
        {
            this.bonusData = bonusData;

            var skinData = bonusData.SkinData;

            cellNameTextLabel.text = skinData.SkinName;
            cellImage.sprite = skinData.SkinSprite;
            cellImage.material = skinData.SkinMaterial;
            // The marker is shown only when the skin has a special ability. Its colour is set
            // either way.
            cellUniqueAbility.enabled = skinData.SpecialAbility != null;
            cellUniqueAbility.color = skinData.SpecialAbilityColor;
            // Cells are added without clearing the container, so each call to Setup appends more
            // cells.
            InstantiateSlots(cellInventorySlotsContainerTransform, skinBonusPopupViewSettings.InventoryCellPrefab, skinData.InventorySlotsCount);
            InstantiateSlots(cellEffectSlotsContainerTransform, skinBonusPopupViewSettings.PassiveCellPrefab, skinData.PassiveSlotsCount);
            bonusTextLabel.text = bonusData.BonusHeaderText;
        }

        private void InstantiateSlots(RectTransform parentTransform, GameObject cellPrefab, int count)
        {
            if (cellPrefab == null)
            {
                GameLogger.Warning("SkinBonusPopupView, InstantiateSlots: 'cellPrefab' is null! Check settings!");
                return;
            }

            // Every cell is coloured by the total count. For example, 3 inventory slots make all
            // three cells colorForThreeSlots, and 5 slots make all cells the two-slot colour. A
            // count of 0 or less creates nothing.
            for (var i = 0; i < count; i++)
            {
                // GetComponentInChildren also checks the root object. A cell with no Image
                // anywhere is created but left uncoloured.
                var skinSlot = Instantiate(cellPrefab, parentTransform).GetComponentInChildren<Image>();

                if (skinSlot != null)
                {
                    skinSlot.color = skinBonusPopupViewSettings.GetSlotsColor(count);
                }
            }
        }

        private void ExitButtonClickedCallback()
        {
            // The null-conditional call means a click with no subscribers does nothing.
            OnExitButtonClicked?.Invoke(bonusData);
        }
    }
}
