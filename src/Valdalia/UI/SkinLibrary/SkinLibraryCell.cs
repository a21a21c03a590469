/*
 * Displays one skin in the library carousel and implements the cell members the scroller uses.
 * SetData stores the skin, achievement and bonus, then fills the name, class text and colour,
 * image and material, gene marker, slot indicators, start item, bonus count and lock look. The
 * scroller calls SetSize and SetSelectedWeight repeatedly while scrolling to resize the cell
 * through its LayoutElement and cross-fade its detail groups. Awake caches components and wires
 * the button to report the cell's pool Index.
 */
using Valdalia.UI.Scroll;
using Valdalia.UI.Settings;
using Valdalia.Utility.Easing;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia.UI.SkinLibrary
{
    [RequireComponent(typeof(CanvasGroup), typeof(LayoutElement))]
    public class SkinLibraryCell : MonoBehaviour, ISimpleScrollCell
    {
        public event Action<int> OnCellClicked;

        [Header("Cell Text settings")]
        [SerializeField]
        private Text skinNameText;

        [Space]
        [SerializeField]
        private Text skinClassText;

        [SerializeField]
        private CanvasGroup skinClassCanvasGroup;

        [Header("Cell Image settings")]
        [SerializeField]
        private Image skinImage;

        [SerializeField]
        private Image lockImage;

        [SerializeField]
        private Image geneImage;

        [Space]
        [SerializeField]
        private Button cellButton;

        [Header("Skin parameters")]
        [SerializeField]
        private CanvasGroup parametersCanvasGroup;

        [Space]
        [SerializeField]
        private Image[] itemSlotImages;

        [SerializeField]
        private Image[] effectsSlotImages;

        [Space]
        [SerializeField]
        private Image startItemImage;

        [Header("Bonus")]
        [SerializeField]
        private GameObject bonusGroup;

        [Space]
        [SerializeField]
        private CanvasGroup bonusCountGroup;

        [SerializeField]
        private Text bonusCountText;

        private CanvasGroup canvasGroup;

        private LayoutElement layoutElement;

        private BodySettings bodySettings;

        private SkinLibraryScreenSettings skinLibraryScreenSettings;

        /// <summary>
        /// This is the position in the scroller's pool, renumbered as cells are recycled; clicks
        /// report it rather than the data index.
        /// </summary>
        public int Index { get; set; }

        public int DataIndex { get; set; }

        public bool IsLocked { get; private set; }

        public SkinData SkinData { get; private set; }

        public AchievementData AchievementData { get; private set; }

        public BonusData BonusData { get; private set; }

        public Vector3 Position
        {
            get => Transform.position;
            set => Transform.position = value;
        }

        public RectTransform Transform { get; private set; }

        [Inject]
        public void Setup(SkinLibraryScreenSettings skinLibraryScreenSettings, BodySettings bodySettings)
        {
            this.skinLibraryScreenSettings = skinLibraryScreenSettings;
            this.bodySettings = bodySettings;
        }

        private void Awake()
        {
            Transform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            layoutElement = GetComponent<LayoutElement>();
            cellButton.onClick.AddListener(() =>
            {
                // Index is read at click time, so the value reflects the latest renumbering.
                OnCellClicked?.Invoke(Index);
            });
        }

        public void SetData(SkinData data, AchievementData achievement, BonusData bonus, bool isLocked)
        {
            IsLocked = isLocked;
            this.SkinData = data;
            this.AchievementData = achievement;
            this.BonusData = bonus;

            // The properties are stored even for null data, but the visible elements then keep
            // what the previous data showed.
            if (data == null)
            {
                return;
            }

            skinNameText.text = data.SkinName;
            skinClassText.text = bodySettings.GetSkinClassNameByType(data.SkinClass);
            skinClassText.color = skinLibraryScreenSettings.GetClassColor(data.SkinClass);
            skinImage.sprite = data.SkinSprite;
            skinImage.material = data.SkinMaterial;

            SetupGeneImage(data);
            // Slot colour comes from the settings, keyed by slot count.
            SetupItemSlots(data.InventorySlotsCount, skinLibraryScreenSettings.GetSlotsColor(data.InventorySlotsCount));
            SetupEffectsSlot(data.PassiveSlotsCount, skinLibraryScreenSettings.GetSlotsColor(data.PassiveSlotsCount));
            SetupStartItem(data.StartAbilityData);
            SetupBonus(bonus);
            SetLock(isLocked);
        }

        public void SetSize(float size)
        {
            // The scroller passes widths between cellSize and selectedCellSize here.
            layoutElement.minWidth = size;
        }

        public void SetSelectedWeight(float weight)
        {
            // Weight 1 is the centred cell. The class text and bonus count follow the weight
            // through EaseInCirc, while the parameters group uses the reversed range through
            // EaseOutCirc, so the two swap visibility as a cell reaches the centre.
            weight = Mathf.Clamp01(weight);
            float alpha = EasingFunction.EaseInCirc(0, 1, weight);
            skinClassCanvasGroup.alpha = alpha;
            bonusCountGroup.alpha = alpha;
            parametersCanvasGroup.alpha = EasingFunction.EaseOutCirc(1, 0, weight);
        }

        private void SetLock(bool isLock)
        {
            // A locked cell takes the alpha from settings for both its canvas group and its skin
            // material.
            float alpha = isLock ? skinLibraryScreenSettings.LockedCellAlpha : 1;
            lockImage.gameObject.SetActive(isLock);
            SetCellAlpha(alpha);
        }

        private void SetCellAlpha(float alpha)
        {
            canvasGroup.alpha = alpha;
            SetMaterialAlpha(alpha);
        }

        private void SetMaterialAlpha(float alpha)
        {
            // The alpha goes into the material assigned from the skin data, under the property
            // name from SkinMaterialConstants.
            skinImage.material.SetFloat(SkinMaterialConstants.SkinAlphaPropertyName, alpha);
        }

        private void SetupGeneImage(SkinData data)
        {
            // The gene marker shows only for skins with a special ability, tinted with that
            // ability's colour.
            if (data.SpecialAbility != null)
            {
                geneImage.gameObject.SetActive(true);
                geneImage.color = data.SpecialAbilityColor;
            }
            else
            {
                geneImage.gameObject.SetActive(false);
            }
        }

        private void SetupItemSlots(int count, Color color)
        {
            SkinLibraryUtilityUI.SetupSlotStatsImages(itemSlotImages, count, color);
        }

        private void SetupEffectsSlot(int count, Color color)
        {
            SkinLibraryUtilityUI.SetupSlotStatsImages(effectsSlotImages, count, color);
        }

        private void SetupStartItem(InventoryItemData itemData)
        {
            if (itemData != null)
            {
                startItemImage.gameObject.SetActive(true);
                startItemImage.sprite = itemData.Image;
            }
            else
            {
                startItemImage.gameObject.SetActive(false);
            }
        }

        private void SetupBonus(BonusData bonusData)
        {
            // The group shows only for a bonus with plays left, and the count text is refreshed
            // only then.
            bool isActive = bonusData != null && bonusData.LeftPlayCount > 0;
            if (isActive)
            {
                bonusCountText.text = bonusData.LeftPlayCount.ToString();
            }
            bonusGroup.SetActive(isActive);
        }
    }

    public static class SkinLibraryUtilityUI
    {
        /// <summary>
        /// Shows and tints the first count images and hides the rest. A count at or above the array
        /// length shows all of them, and zero or below hides all. Example: 5 slots with count 3
        /// show slots 0 to 2.
        /// </summary>
        internal static void SetupSlotStatsImages(Image[] slots, int count, Color color)
        {
            for (int i = 0; i < slots.Length; i++)
            {
                Image slotImage = slots[i];
                if (i < count)
                {
                    slotImage.gameObject.SetActive(true);
                    slotImage.color = color;
                }
                else
                {
                    slotImage.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Alpha and interactable change together; blocksRaycasts is left as it is.
        /// </summary>
        internal static void SetActiveCanvas(this CanvasGroup canvasGroup, bool isActive)
        {
            if (isActive)
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
            }
            else
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
            }
        }
    }
}
