/*
 * Start menu screen that turns each button click and name edit into a plain event for outside
 * code, and draws what it is told: the skin sprite and material, skin stats, player name and the
 * Google Play button. Settings objects injected through Construct supply label texts, slot colors
 * and the unlock effect prefab, so Construct must run before Open or SetSkinInfo. Opening restores
 * the body skin opacity, stops any unlock effect, fills the label texts and hides the Google Play
 * button until SetGooglePlayButtonVisible shows it. Visibility changes also drive the skin's
 * opacity through a float property on the skin image's material.
 */
using Valdalia.UI;
using Valdalia.UI.Settings;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class StartMenuScreenView : ScreenView, IStartMenuScreenView
{
    /// <summary>
    /// Shader float property on the skin image's material that SetBodySkinAlpha writes; a material
    /// assigned in SetSkinSprite needs this property for the fade to take effect.
    /// </summary>
    private const string BodySkinAlphaPropertyName = "_Opacity";

    [Header("UI components")]
    [SerializeField]
    private InputField nameField;

    [Header("Skin Cell Info")]
    [SerializeField]
    private GameObject cellInfoGroup;
    [SerializeField]
    private RectTransform playerBodySkinContainerRectTransform;
    [Space]
    [SerializeField]
    private Image playerBodySkinImage;
    [Space]
    [SerializeField]
    private Image[] itemSlotsImages;
    [SerializeField]
    private Image[] effectSlotsImages;
    [SerializeField]
    private Image startAbilityImage;
    [SerializeField, Space]
    private Image specialAbilityImage;
    [Space, SerializeField]
    private Text skinNameText;

    [Header("Bonus Info")]
    [SerializeField]
    private GameObject bonusGroup;
    [SerializeField]
    private Text bonusCountText;

    [SerializeField, Header("None cell")]
    private Button noneCellButton;

    [Header("Buttons")]
    [SerializeField]
    private Button topPlayersButton;
    [SerializeField]
    private Button previousSkinButton;
    [SerializeField]
    private Button nextSkinButton;
    [SerializeField]
    private Button settingsButton;
    [SerializeField]
    private Button wikiButton;
    [SerializeField]
    private Button skinLibraryButton;
    [SerializeField]
    private Button cellButton;

    [Header("Play Button")]
    [SerializeField]
    private CanvasGroup playButtonCanvasGroup;
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Image outerPlayButtonImage;

    [Header("Text fields")]
    [SerializeField]
    private Text wikiButtonTextLabel;
    [SerializeField]
    private Text topPlayersButtonTextLabel;
    [SerializeField]
    private Text skinLibraryButtonTextLabel;
    [SerializeField]
    private Text playerNameTipTextLabel;
    [SerializeField]
    private Text playerSkinTipTextLabel;

    [Header("Achievement Unlock VFX parent")]
    [SerializeField]
    private Transform unlockVfxParent;

    [Header("Google Play Button")]
    [SerializeField]
    private GameObject googlePlayButtonGameObject;
    [SerializeField]
    private Button googlePlayButton;
    [SerializeField]
    private Text googlePlayButtonHeaderTextLabel;
    [SerializeField]
    private Text googlePlayButtonBottomTextLabel;

    [SerializeField, Header("Early access")]
    private Text earlyAccessTextLabel;

    private StartMenuScreenSettings startMenuScreenSettings;
    private SkinLibraryScreenSettings skinLibraryScreenSettings;
    private System.Collections.IEnumerator createBodyQuadEnumerator;
    /// <summary>
    /// Last spawned unlock effect, kept so the next EnableUnlockedSkinAnimation call can stop it
    /// before another one starts.
    /// </summary>
    private Valdalia.Utility.VfxAutoDestroyer unlockVfxAutoDestroyer;
    /// <summary>
    /// Opacity written back on Open and when the screen becomes visible again.
    /// </summary>
    private float cachedBodySkinAlpha = 1f;

    public event System.Action OnPlayButtonClick;
    public event System.Action OnTopPlayersButtonClick;
    public event System.Action OnPreviousSkinButtonClick;
    public event System.Action OnNextSkinButtonClick;
    public event System.Action<string> OnPlayerNameChange;
    public event System.Action OnWikiButtonClicked;
    public event System.Action OnGooglePlayButtonClicked;
    public event System.Action OnSkinLibraryButtonClicked;
    public event System.Action OnSettingsButtonClicked;
    public event System.Action OnCellButtonClicked;
    public event System.Action OnNoneCellButtonClicked;

    /// <summary>
    /// Zenject calls this with the two settings objects; they are read on Open, in SetSkinInfo and
    /// when spawning the unlock effect.
    /// </summary>
    [Inject]
    public void Construct(StartMenuScreenSettings startMenuScreenSettings, SkinLibraryScreenSettings skinLibraryScreenSettings)
    {
        this.startMenuScreenSettings = startMenuScreenSettings;
        this.skinLibraryScreenSettings = skinLibraryScreenSettings;
    }

    /// <summary>
    /// Each listener uses a null-conditional invoke, so a click with no subscriber does nothing
    /// instead of throwing.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        playButton.onClick.AddListener(() => { OnPlayButtonClick?.Invoke(); });

        topPlayersButton.onClick.AddListener(() => { OnTopPlayersButtonClick?.Invoke(); });

        previousSkinButton.onClick.AddListener(() => { OnPreviousSkinButtonClick?.Invoke(); });

        nextSkinButton.onClick.AddListener(() => { OnNextSkinButtonClick?.Invoke(); });

        settingsButton.onClick.AddListener(() => { OnSettingsButtonClicked?.Invoke(); });

        nameField.onValueChanged.AddListener((string playerName) => { OnPlayerNameChange?.Invoke(playerName); });

        wikiButton.onClick.AddListener(() => { OnWikiButtonClicked?.Invoke(); });

        googlePlayButton.onClick.AddListener(() => { OnGooglePlayButtonClicked?.Invoke(); });

        skinLibraryButton.onClick.AddListener(() => { OnSkinLibraryButtonClicked?.Invoke(); });

        cellButton.onClick.AddListener(() => { OnCellButtonClicked?.Invoke(); });

        noneCellButton.onClick.AddListener(() => { OnNoneCellButtonClicked?.Invoke(); });
    }

    public override void Open(System.Action screenOpenedAction = null)
    {
        base.Open(screenOpenedAction);

        // Re-applies the opacity because SetVisible(false) may have left the material value at 0.
        SetBodySkinAlpha(cachedBodySkinAlpha);
        // Passing false stops a leftover unlock effect without spawning a new one.
        EnableUnlockedSkinAnimation(false);

        SetupGooglePlayButton();
        SetActiveGooglePlayButton(false);

        SetupTextLabels();
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);
        // Hiding writes 0 to the skin material's opacity and showing writes back the cached value.
        SetBodySkinAlpha(isVisible ? cachedBodySkinAlpha : 0f);
    }

    /// <summary>
    /// The material is assigned before the sprite, and passing true for isNeedAnimation spawns the
    /// unlock effect after stopping any earlier one.
    /// </summary>
    public void SetSkinSprite(Material material, Sprite sprite, bool isNeedAnimation)
    {
        playerBodySkinImage.material = material;

        playerBodySkinImage.sprite = sprite;

        EnableUnlockedSkinAnimation(isNeedAnimation);
    }

    public void SetSkinInfo(string skinName, int itemCount, int effectsCount, Sprite startAbilitySprite, int bonusCount, bool isSpecialAbility, Color specialAbilityColor)
    {
        // Turns the info group and play button back on, which SetActiveNoneSkinCell(true) may have
        // hidden.
        SetActiveNoneSkinCell(false);

        skinNameText.text = skinName;

        // The slot color is looked up from the skin library settings by the count, for item slots
        // here and for effect slots on the next call.
        Valdalia.UI.SkinLibrary.SkinLibraryUtilityUI.SetupSlotStatsImages(itemSlotsImages, itemCount, skinLibraryScreenSettings.GetSlotsColor(itemCount));

        Valdalia.UI.SkinLibrary.SkinLibraryUtilityUI.SetupSlotStatsImages(effectSlotsImages, effectsCount, skinLibraryScreenSettings.GetSlotsColor(effectsCount));

        SetupStartAbility(startAbilitySprite);

        SetupBonus(bonusCount);

        SetupSpecialAbility(isSpecialAbility, specialAbilityColor);
    }

    public void SetPlayerName(string name)
    {
        nameField.text = name;
    }

    public void SetGooglePlayButtonVisible(bool isVisible)
    {
        SetActiveGooglePlayButton(isVisible);
    }

    /// <summary>
    /// The none cell and the skin info exclude each other: true shows the none-cell button and
    /// hides both the play button and the skin info group, and false does the opposite.
    /// </summary>
    public void SetActiveNoneSkinCell(bool isActive)
    {
        noneCellButton.gameObject.SetActive(isActive);
        playButton.gameObject.SetActive(!isActive);
        cellInfoGroup.SetActive(!isActive);
    }

    /// <summary>
    /// A null sprite hides the start ability image; otherwise the sprite is set and shown.
    /// </summary>
    private void SetupStartAbility(Sprite sprite)
    {
        bool isActive = sprite != null;

        if (isActive)
            startAbilityImage.sprite = sprite;

        startAbilityImage.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// A zero or negative count hides the bonus group; a count of 3 shows it with the text "3".
    /// </summary>
    private void SetupBonus(int bonusCount)
    {
        bool isActive = bonusCount > 0;

        if (isActive)
            bonusCountText.text = bonusCount.ToString();

        bonusGroup.SetActive(isActive);
    }

    /// <summary>
    /// The color is only written when the ability is shown, so a hidden image keeps its previous
    /// color.
    /// </summary>
    private void SetupSpecialAbility(bool isSpecialAbility, Color color)
    {
        if (isSpecialAbility)
            specialAbilityImage.color = color;

        specialAbilityImage.gameObject.SetActive(isSpecialAbility);
    }
    
    private void SetBodySkinAlpha(float alpha)
    {
        SetMaterialPropertyFloatValue(BodySkinAlphaPropertyName, alpha);
    }

    /// <summary>
    /// Stops the previously spawned effect on every call, including when only disabling; nothing
    /// new is spawned if the settings hold no effect prefab.
    /// </summary>
    private void EnableUnlockedSkinAnimation(bool isEnabled)
    {
        if (unlockVfxAutoDestroyer != null)
            unlockVfxAutoDestroyer.Stop();

        if (!isEnabled)
            return;

        if (startMenuScreenSettings.PlayerBodyUnlockEffect != null)
        {
            unlockVfxAutoDestroyer = Instantiate(startMenuScreenSettings.PlayerBodyUnlockEffect, unlockVfxParent).GetComponent<Valdalia.Utility.VfxAutoDestroyer>();

            // Keeps the prefab's local x and y under unlockVfxParent and replaces only z with the
            // configured offset.
            var unlockVfxPosition = unlockVfxAutoDestroyer.transform.localPosition;
            unlockVfxPosition.z = startMenuScreenSettings.ZOffsetOfUnlockEffect;
            unlockVfxAutoDestroyer.transform.localPosition = unlockVfxPosition;
        }
    }

    private void SetMaterialPropertyFloatValue(string propertyName, float value)
    {
        // Writes to whichever material the skin image uses right now, so a material assigned later
        // by SetSkinSprite does not receive this value until Open or SetVisible writes it again.
        playerBodySkinImage.material.SetFloat(propertyName, value);
    }

    private void SetActiveGooglePlayButton(bool isActive)
    {
        googlePlayButtonGameObject.SetActive(isActive);
    }

    private void SetupGooglePlayButton()
    {
        // The Google Play labels are refreshed from settings on every Open.
        googlePlayButtonBottomTextLabel.text = startMenuScreenSettings.GooglePlayButtonStartMenuBottomText;
        googlePlayButtonHeaderTextLabel.text = startMenuScreenSettings.GooglePlayButtonStartMenuHeaderText;
    }

    private void SetupTextLabels()
    {
        wikiButtonTextLabel.text = startMenuScreenSettings.WikiButtonText;
        topPlayersButtonTextLabel.text = startMenuScreenSettings.TopPlayersButtonText;
        playerNameTipTextLabel.text = startMenuScreenSettings.PlayerNameTipText;
        playerSkinTipTextLabel.text = startMenuScreenSettings.PlayerSkinTipText;
        skinLibraryButtonTextLabel.text = startMenuScreenSettings.SkinLibraryButtonText;

        // Only the early access label is null-checked, so it may be left unassigned in the
        // inspector.
        if (earlyAccessTextLabel != null)
            earlyAccessTextLabel.text = startMenuScreenSettings.EarlyAccessBetaText;
    }
}
