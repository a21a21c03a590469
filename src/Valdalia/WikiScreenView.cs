/*
 * Wiki screen that turns the pick-up entries from injected settings into a list of PickUpInfo and
 * shows them in a fixed set of inspector-assigned cells, with placeholder sprite and text for
 * cells beyond the end of the list. A cell click spawns a description view for that entry; its
 * next and previous buttons step through the list with wraparound, and its exit button destroys
 * it. isDescriptionActive keeps a second description view from opening while one exists, and
 * currentCellInfoIndex is the shared position that cell clicks set and the description buttons
 * move.
 */
using Valdalia.Settings;
using Valdalia.UI;
using Valdalia.UI.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia
{
    public class WikiScreenView : ScreenView, IWikiScreenView
    {
        private const string Tag = "WikiScreenView";

        [Header("Wiki Description View Settings")]
        [SerializeField]
        private Transform wikiDescriptionParentTransform;

        [SerializeField, Header("Labels")]
        private Text headerTextLabel;

        [Header("Buttons")]
        [SerializeField]
        private Button backButton;
        
        [SerializeField, Header("Wiki Cells")]
        private WikiScreenCell[] allCells;

        /// <summary>
        /// Filled by Open and read by index both when building cells and when showing a
        /// description, so cell i and entry i refer to the same pick-up.
        /// </summary>
        private readonly List<PickUpInfo> allPickUpsInfo = new List<PickUpInfo>();

        private WikiScreenViewSettings wikiScreenViewSettings;

        /// <summary>
        /// Position in allPickUpsInfo of the entry shown in the description view.
        /// </summary>
        private int currentCellInfoIndex;

        private WikiDescriptionView wikiDescriptionView;
        /// <summary>
        /// Blocks creation of a second description view while one is open; set on a cell click and
        /// cleared on exit.
        /// </summary>
        private bool isDescriptionActive;

        public event System.Action OnBackButtonClicked;

        [Inject]
        public void Construct(WikiScreenViewSettings wikiScreenViewSettings)
        {
            this.wikiScreenViewSettings = wikiScreenViewSettings;
        }

        protected override void Awake()
        {
            base.Awake();

            backButton.onClick.AddListener(() => { OnBackButtonClicked?.Invoke(); });
        }

        public override void Open(System.Action screenOpenedAction = null)
        {
            base.Open(screenOpenedAction);

            FillAllPickUpInfo();

            SetupHeaderText();
            SetupAllCells();
        }

        private void FillAllPickUpInfo()
        {
            foreach (var baseItemData in wikiScreenViewSettings.PickUpsInfo)
            {
                bool isGetDataSuccessfully = GetDataFromObjectData(
                baseItemData,
                out Sprite sprite,
                out string name,
                out string type,
                out string description
                );

                // Only successful extractions are added; GetDataFromObjectData returns true in
                // every case, so each settings entry yields one PickUpInfo.
                if (isGetDataSuccessfully)
                {
                    allPickUpsInfo.Add(new PickUpInfo(sprite, name, type, description));
                }
            }
        }

        private void SetupHeaderText()
        {
            if (headerTextLabel != null)
                headerTextLabel.text = wikiScreenViewSettings.HeaderText;
        }

        private void SetupAllCells()
        {
            int allPickUpsInfoCount = allPickUpsInfo.Count;

            int allCellsLength = allCells.Length;

            for (int i = 0; i < allCellsLength; i++)
            {
                var currentCell = allCells[i];

                // Example: with 10 cells and 7 entries, cells 0 to 6 show entries, and cells 7 to
                // 9 show EmptyCellSprite and EmptyCellText with hasPickUpInfo false.
                bool hasPickUpInfo = i < allPickUpsInfoCount;

                Sprite spriteOfCell = hasPickUpInfo ? allPickUpsInfo[i].Sprite : wikiScreenViewSettings.EmptyCellSprite;
                string nameOfCell = hasPickUpInfo ? allPickUpsInfo[i].Name : wikiScreenViewSettings.EmptyCellText;

                // The index i given to Setup matches the entry's index in allPickUpsInfo.
                currentCell.Setup(i, spriteOfCell, nameOfCell, hasPickUpInfo);
                currentCell.OnButtonClicked += WikiCell_OnButtonClicked;
            }
        }
        
        private bool GetDataFromObjectData(
            BaseItemData baseItemData,
            out Sprite sprite,
            out string name,
            out string type,
            out string description)
        {
            sprite = baseItemData.Image;

            name = baseItemData.Name;

            type = baseItemData.PickUpType;

            description = baseItemData.Description;

            return true;
        }

        private void CreateWikiDescriptionView()
        {
            wikiDescriptionView = Instantiate(wikiScreenViewSettings.WikiDescriptionViewPrefab, wikiDescriptionParentTransform);

            // Handlers are subscribed here and removed in DestroyWikiDescriptionView before the
            // object is destroyed, so each view instance gets exactly one set.
            wikiDescriptionView.OnExitButtonClicked += WikiDescriptionView_OnExitButtonClicked;
            wikiDescriptionView.OnPreviousButtonClicked += WikiDescriptionView_OnPreviousButtonClicked;
            wikiDescriptionView.OnNextButtonClicked += WikiDescriptionView_OnNextButtonClicked;
        }

        private void DestroyWikiDescriptionView()
        {
            wikiDescriptionView.OnExitButtonClicked -= WikiDescriptionView_OnExitButtonClicked;
            wikiDescriptionView.OnPreviousButtonClicked -= WikiDescriptionView_OnPreviousButtonClicked;
            wikiDescriptionView.OnNextButtonClicked -= WikiDescriptionView_OnNextButtonClicked;

            Destroy(wikiDescriptionView.gameObject);

            // Cleared so that later code sees a plain null instead of a destroyed object.
            wikiDescriptionView = null;
        }

        /// <summary>
        /// Requires currentCellInfoIndex to be inside allPickUpsInfo; ChangeCellInfo keeps it there
        /// while the list is not empty.
        /// </summary>
        private void SetCurrentInfoInDescriptionView()
        {
            var pickUpInfo = allPickUpsInfo[currentCellInfoIndex];

            wikiDescriptionView.SetPickUpInfo(pickUpInfo.Sprite, pickUpInfo.Name, pickUpInfo.Type, pickUpInfo.Description);
        }

        /// <summary>
        /// Steps by one and wraps at both ends: with 5 entries, next from 4 gives 0 and previous
        /// from 0 gives 4.
        /// </summary>
        private void ChangeCellInfo(bool isNextInfo)
        {
            currentCellInfoIndex += isNextInfo ? 1 : -1;

            int maxIndex = allPickUpsInfo.Count - 1;

            if (currentCellInfoIndex < 0)
            {
                currentCellInfoIndex = maxIndex;
                return;
            }

            if (currentCellInfoIndex > maxIndex)
            {
                currentCellInfoIndex = 0;
                return;
            }
        }

        private void WikiCell_OnButtonClicked(int cellIndex)
        {
            // Clicks while a description is open are ignored, so only one description view exists
            // at a time.
            if (!isDescriptionActive)
            {
                isDescriptionActive = true;

                currentCellInfoIndex = cellIndex;

                CreateWikiDescriptionView();

                SetCurrentInfoInDescriptionView();
            }
        }

        private void WikiDescriptionView_OnNextButtonClicked()
        {
            ChangeCellInfo(isNextInfo: true);
            SetCurrentInfoInDescriptionView();
        }

        private void WikiDescriptionView_OnPreviousButtonClicked()
        {
            ChangeCellInfo(isNextInfo: false);
            SetCurrentInfoInDescriptionView();
        }

        private void WikiDescriptionView_OnExitButtonClicked()
        {
            // Clearing the flag lets the next cell click open a new description view.
            isDescriptionActive = false;

            DestroyWikiDescriptionView();
        }

        /// <summary>
        /// Read-only copy of one pick-up's display data, built once per settings entry in
        /// FillAllPickUpInfo.
        /// </summary>
        private struct PickUpInfo
        {
            public Sprite Sprite { get; }
            public string Name { get; }
            public string Type { get; }
            public string Description { get; }

            public PickUpInfo(Sprite sprite, string name, string type, string description)
            {
                Sprite = sprite;
                Name = name;
                Type = type;
                Description = description;
            }
        }
    }
}
