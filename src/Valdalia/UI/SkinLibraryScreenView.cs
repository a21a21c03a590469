/*
 * Skin library screen that lists skins in a scroller and shows the selected skin's details,
 * reporting to callers through events. The scroller's selected and unselected events set or clear
 * selectedCell, which fills the ability, slot and achievement panels and fades the info panel in
 * or out. Cell clicks either confirm the current skin or snap to the clicked one. Scroller
 * subscriptions follow Open and Close, while per-cell click handlers are rebuilt around each
 * LoadSkins reload, and the play, ads and back buttons forward to events.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using ModestTree;
using Valdalia;
using Valdalia.UI;
using Valdalia.UI.Scroll;
using Valdalia.UI.Settings;
using Valdalia.UI.SkinLibrary;

public class SkinLibraryScreenView : ScreenView, ISkinLibraryScreenView
{
    const string Tag = nameof(SkinLibraryScreenView);
    /// <summary>
    /// Shown instead of the achievement header when the achievement is flagged as hidden.
    /// </summary>
    const string HiddenAchievementHeaderText = "???";

    [SerializeField, Header("Objects settings")]
    SimpleScroller scroller;

    [SerializeField, Space]
    CanvasGroup infoPanelGroup;

    #region Special Ability
    [SerializeField, Header("Special Ability")]
    CanvasGroup abilityCanvasGroup;

    [SerializeField, Space]
    Text specialAbilityHeaderText;

    [SerializeField]
    Text specialAbilityDescriptionText;
    #endregion

    #region Skin Parameters
    [SerializeField, Space]
    Text abilitySlotsHeaderText;

    [SerializeField]
    Text abilitySlotsCountText;

    [Space]
    [SerializeField]
    Text effectsSlotsHeaderText;

    [SerializeField]
    Text effectsSlotsCountText;

    [Space]
    [SerializeField]
    Text startAbilityHeaderText;

    [SerializeField]
    Text startAbilityNameText;
    #endregion

    #region Achievement
    [SerializeField, Header("Achievement")]
    CanvasGroup achievementCanvasGroup;

    [SerializeField, Space]
    Text achievementText;

    [SerializeField]
    Text achievementProgressHeaderText;

    [SerializeField]
    Text achievementProgressText;

    [SerializeField, Space]
    Button adsButton;
    #endregion

    #region View Buttons
    [SerializeField, Header("View Buttons")]
    CanvasGroup playButtonCanvasGroup;

    [SerializeField]
    Button playButton;

    [SerializeField]
    Button backButton;
    #endregion

    SkinLibraryCell selectedCell;
    /// <summary>
    /// Shared by show and hide so a new fade can cut the running one short; see
    /// StartCanvasAlphaTween.
    /// </summary>
    Tween enableInfoPanelTween;

    UISettings uiSettings;
    SkinLibraryScreenSettings skinLibraryScreenSettings;

    public event Action<SkinData> OnSkinDataSelected;
    public event Action OnPlayButtonClicked;
    public event Action OnAdsButtonClicked;
    public event Action OnBackButtonClicked;

    [Inject]
    public void Setup(SkinLibraryScreenSettings skinLibraryScreenSettings, UISettings uiSettings)
    {
        this.skinLibraryScreenSettings = skinLibraryScreenSettings;
        this.uiSettings = uiSettings;
    }

    protected override void Awake()
    {
        base.Awake();
        InitializeButtons();
        SetupHeaders();
    }

    /// <summary>
    /// Subscribes before the base runs the opened callback, so selections made from inside that
    /// callback are already handled.
    /// </summary>
    public override void Open(Action screenOpenedAction = null)
    {
        SubscribeToScroll();
        base.Open(screenOpenedAction);
    }

    public override void Close(Action screenClosedAction = null)
    {
        // Unsubscribes first because the base Close destroys this object.
        UnsubscribeFromScroll();
        base.Close(screenClosedAction);
    }

    public void LoadSkins(int selectDataIndex)
    {
        // Handlers are removed from the current cells before the reload and added to the cells
        // afterward, so a cell kept across reloads never ends up with two handlers.
        UnsubscribeFromCellsEvent();
        scroller.ReloadData(selectDataIndex);
        SubscribeToCellsEvent();
    }

    public void SelectSkin(int skinDataIndex) => scroller.JumpToDataIndex(skinDataIndex);

    public void UpdateData()
    {
        scroller.UpdateData();
        UpdateSelectedScrollInfo();
    }

    void InitializeButtons()
    {
        playButton.onClick.AddListener(PlayButtonClicked);
        adsButton.onClick.AddListener(() => { OnAdsButtonClicked?.Invoke(); });
        backButton.onClick.AddListener(() => { OnBackButtonClicked?.Invoke(); });
    }

    void ShowSkinInfo(SkinData skinData, AchievementData achievement, BonusData bonus, bool isLocked)
    {
        if (skinData == null) return;
        SetupSpecialAbilityPanel(skinData.SpecialAbility, skinData.SpecialAbilityColor);
        SetupSlotsParameters(skinData.InventorySlotsCount, skinData.PassiveSlotsCount, skinData.StartAbilityData);
        SetupAchievementPanel(achievement, isLocked);

        // The play button's canvas is enabled only once the fade-in completes; if a hide kills
        // this tween first, DOTween's Kill skips OnComplete and the canvas stays off.
        StartCanvasAlphaTween(infoPanelGroup, ref enableInfoPanelTween, 1f, skinLibraryScreenSettings.EnableTweenTime
            , skinLibraryScreenSettings.EnableEase)
            .OnComplete(() =>
            {
                playButtonCanvasGroup.SetActiveCanvas(true);
            });
        // Locked skins cannot be played, so the button itself is hidden regardless of the canvas
        // state.
        playButton.gameObject.SetActive(!isLocked);
    }

    void UpdateSelectedScrollInfo()
    {
        if (selectedCell != null) ShowSkinInfo(selectedCell.SkinData, selectedCell.AchievementData, selectedCell.BonusData, selectedCell.IsLocked);
    }

    void HideSkinInfo()
    {
        // Turned off at once, before the fade-out starts, rather than when it ends.
        playButtonCanvasGroup.SetActiveCanvas(false);
        StartCanvasAlphaTween(infoPanelGroup, ref enableInfoPanelTween, 0f, skinLibraryScreenSettings.EnableTweenTime
            , skinLibraryScreenSettings.EnableEase);
    }

    #region Tweens
    Tween StartCanvasAlphaTween(CanvasGroup group, ref Tween tween, float end, float time, Ease ease)
    {
        // When interrupting a running fade, the new duration is scaled by the alpha distance still
        // to cover: fading to 1 from alpha 0.4 with time 0.5 takes 0.5 × 0.6 = 0.3. A finished or
        // absent tween keeps the full time.
        if (tween != null && !tween.IsComplete())
        {
            tween.Kill();
            time *= Mathf.Clamp01(Mathf.Abs(end - group.alpha));
        }

        tween = infoPanelGroup.DOFade(end, time)
            .SetEase(ease);

        return tween;
    }
    #endregion

    #region Setup Views
    void SetupHeaders()
    {
        specialAbilityHeaderText.text = skinLibraryScreenSettings.SpecialAbilityHeaderText;
        abilitySlotsHeaderText.text = skinLibraryScreenSettings.SkinAbilitySlotHeaderText;
        effectsSlotsHeaderText.text = skinLibraryScreenSettings.SkinEffectSlotHeaderText;
        startAbilityHeaderText.text = skinLibraryScreenSettings.StartAbilityHeaderText;
        achievementProgressHeaderText.text = skinLibraryScreenSettings.AchievementProgressHeaderText;
    }

    void SetupSpecialAbilityPanel(SpecialAbilityData data, Color color)
    {
        // No special ability hides the whole panel; the previous description text stays in place,
        // just hidden.
        bool isVisible = data != null;

        if (isVisible)
        {
            specialAbilityDescriptionText.text = data.Description;
            specialAbilityDescriptionText.color = color;
        }

        abilityCanvasGroup.SetActiveCanvas(isVisible);
    }

    void SetupSlotsParameters(int abilityCount, int effectsCount, InventoryItemData item)
    {
        abilitySlotsCountText.text = abilityCount.ToString();
        abilitySlotsCountText.color = skinLibraryScreenSettings.GetSlotsColor(abilityCount);
        effectsSlotsCountText.text = effectsCount.ToString();
        effectsSlotsCountText.color = skinLibraryScreenSettings.GetSlotsColor(effectsCount);

        // Without a start ability both its name and header are hidden; with one, the name is
        // coloured by the ability's level.
        bool isVisible = item != null;
        if (isVisible)
        {
            startAbilityNameText.text = item.Name;
            startAbilityNameText.color = uiSettings.GetEffectPictogramColor(item.AbilityData.Level);
        }
        startAbilityNameText.gameObject.SetActive(isVisible);
        startAbilityHeaderText.gameObject.SetActive(isVisible);
    }

    void SetupAchievementPanel(AchievementData achievement, bool isLocked)
    {
        // Achievement info applies only to locked skins that have an achievement; unlocked skins
        // hide the panel.
        bool isVisible = isLocked && achievement != null;

        if (isVisible)
        {
            achievementText.text = achievement.IsHidden ? HiddenAchievementHeaderText : achievement.AchievementHeaderText;
            var progressText = achievement.AchievementProgressText;

            // A null or empty progress string hides the progress row and its header and leaves the
            // previous text untouched.
            bool isNotEmpty = !progressText.IsNull() && !progressText.IsEmpty();
            if (isNotEmpty) achievementProgressText.text = progressText;
            achievementProgressHeaderText.gameObject.SetActive(isNotEmpty);
            achievementProgressText.gameObject.SetActive(isNotEmpty);
            // The ads button shows only for achievements flagged IsAdAchievement.
            adsButton.gameObject.SetActive(achievement.IsAdAchievement);
        }

        achievementCanvasGroup.SetActiveCanvas(isVisible);
    }
    #endregion

    #region Subscriptions
    void SubscribeToCellsEvent()
    {
        foreach (var item in scroller.ScrollCells)
        {
            var cell = CastToSkinCell(item);
            if (cell != null) cell.OnCellClicked += SkinCell_OnCellClicked;
        }
    }

    void UnsubscribeFromCellsEvent()
    {
        // A null cell list is skipped here; SubscribeToCellsEvent has no such check and expects
        // the list to exist after ReloadData.
        if (scroller.ScrollCells == null) return;
        foreach (var item in scroller.ScrollCells)
        {
            var cell = CastToSkinCell(item);
            if (cell != null) cell.OnCellClicked -= SkinCell_OnCellClicked;
        }
    }

    void SubscribeToScroll()
    {
        scroller.OnCellSelected += Scroller_OnCellSelected;
        scroller.OnCellUnselected += Scroller_OnCellUnselected;
    }

    void UnsubscribeFromScroll()
    {
        scroller.OnCellSelected -= Scroller_OnCellSelected;
        scroller.OnCellUnselected -= Scroller_OnCellUnselected;
    }
    #endregion

    SkinLibraryCell CastToSkinCell(ISimpleScrollCell cell)
    {
        // Logs an error for anything that is not a SkinLibraryCell, null included, and returns
        // null, which every caller treats as no cell.
        var skinCell = cell as SkinLibraryCell;

        if (cell as SkinLibraryCell == null)
            GameLogger.Error(Tag + ": Cell cast error");

        return skinCell;
    }

    #region Controls Callbacks
    void PlayButtonClicked()
    {
        // Does nothing without a selection; otherwise reports the skin before the play event so
        // listeners see the choice first.
        if (selectedCell != null)
        {
            OnSkinDataSelected?.Invoke(selectedCell.SkinData);
            OnPlayButtonClicked?.Invoke();
        }
    }

    void SkinCell_OnCellClicked(int cellIndex)
    {
        // Clicking the already selected unlocked cell confirms it and raises back; any other
        // click, including one on a locked selected cell, snaps the scroller to that index.
        // Example: with unlocked cell 3 selected, clicking 3 confirms and clicking 5 snaps.
        if (selectedCell != null && selectedCell.Index == cellIndex && !selectedCell.IsLocked)
        {
            OnSkinDataSelected?.Invoke(selectedCell.SkinData);
            OnBackButtonClicked?.Invoke();
        }
        else scroller.Snap(cellIndex);
    }

    void Scroller_OnCellSelected(ISimpleScrollCell cell)
    {
        // A failed cast leaves selectedCell null, so the info panel is not refreshed.
        selectedCell = CastToSkinCell(cell);
        UpdateSelectedScrollInfo();
    }

    void Scroller_OnCellUnselected()
    {
        selectedCell = null;
        HideSkinInfo();
    }
    #endregion
}
