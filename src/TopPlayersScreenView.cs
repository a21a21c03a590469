/*
 * Leaderboard screen that shows one cell per player row supplied by outside code and forwards its
 * buttons as events. Previous and next clicks show a loading circle before raising their event,
 * and the caller hides it with TurnOffLoadingCircle once new rows are in. Rows are built by
 * calling CleanLeaderboardCells and then AddLeaderboardCell for each row, and the cells are
 * tracked in a list so the next clean can destroy them. Opening fills the Google Play label and
 * hides that button until SetVisibleGooglePlayButton shows it.
 */
using Valdalia.UI;
using Valdalia.UI.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TopPlayersScreenView : ScreenView, ITopPlayersScreenView
{
    [SerializeField, Header("Sources")]
    private Valdalia.TopLeaderboardCell topLeaderboardCellPrefab;
    [SerializeField]
    private Transform cellsParentTransform;

    [SerializeField, Header("UI components")]
    private Button previouseLeaderboardButton;
    [SerializeField]
    private Button nextLeaderboardButton;
    [SerializeField]
    private Button backToMainMenuButton;

    [SerializeField, Header("UI texts")]
    private Text headerLeaderboardText;
    [SerializeField]
    private Text previouseLeaderboardText;
    [SerializeField]
    private Text nextLeaderboardText;

    [SerializeField, Header("Loading Circle")]
    private Image loadingCircleImage;

    [Header("Google Play Button")]
    [SerializeField]
    private GameObject googlePlayButtonGameObject;
    [SerializeField]
    private Button googlePlayButton;
    [SerializeField]
    private Text googlePlayButtonTextLabel;

    /// <summary>
    /// Cells created by AddLeaderboardCell; CleanLeaderboardCells destroys only these, so children
    /// added to cellsParentTransform elsewhere stay.
    /// </summary>
    private readonly List<Valdalia.TopLeaderboardCell> currentCells = new List<Valdalia.TopLeaderboardCell>();

    private TopPlayersScreenSettings topPlayersScreenSettings;

    public event System.Action OnPreviousLeaderboardButtonClicked;
    public event System.Action OnNextLeaderboardButtonClicked;
    public event System.Action OnBackToMainMenuButtonClicked;
    public event System.Action OnGooglePlayButtonClicked;

    [Inject]
    public void Construct(TopPlayersScreenSettings topPlayersScreenSettings)
    {
        this.topPlayersScreenSettings = topPlayersScreenSettings;
    }

    protected override void Awake()
    {
        base.Awake();

        // The circle is turned on before the event, so a TurnOffLoadingCircle call made inside the
        // handler is not undone.
        previouseLeaderboardButton.onClick.AddListener(() =>
        {
            TurnOnLoadingCircle();
            OnPreviousLeaderboardButtonClicked?.Invoke();
        });

        nextLeaderboardButton.onClick.AddListener(() =>
        {
            TurnOnLoadingCircle();
            OnNextLeaderboardButtonClicked?.Invoke();
        });

        backToMainMenuButton.onClick.AddListener(() => { OnBackToMainMenuButtonClicked?.Invoke(); });

        googlePlayButton.onClick.AddListener(() => { OnGooglePlayButtonClicked?.Invoke(); });
    }

    public override void Open(Action screenOpenedAction = null)
    {
        base.Open(screenOpenedAction);

        SetupGooglePlayButton();
        // Hidden on each Open; outside code must call SetVisibleGooglePlayButton(true) to show it.
        SetActiveGooglePlayButtonObject(false);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the old cells can still exist this frame
    /// next to new ones; the list is cleared so they are not destroyed twice.
    /// </summary>
    public void CleanLeaderboardCells()
    {
        foreach (var cell in currentCells)
        {
            Destroy(cell.gameObject);
        }

        currentCells.Clear();
    }

    /// <summary>
    /// Every cell receives the local background color from settings along with isLocalCell.
    /// </summary>
    public void AddLeaderboardCell(int playerPlace, string playerName, int playerScore, bool isLocalCell)
    {
        var newCell = Instantiate(topLeaderboardCellPrefab, cellsParentTransform);

        newCell.Setup(playerName, playerPlace, playerScore, isLocalCell, topPlayersScreenSettings.LeaderboardCellLocalBackgroundColor);

        currentCells.Add(newCell);
    }

    public void SetNextLeaderboardButtonText(string text)
    {
        nextLeaderboardText.text = FormatLeaderboardButtonText(text);
    }
    public void SetPreviousLeaderboardButtonText(string text)
    {
        previouseLeaderboardText.text = FormatLeaderboardButtonText(text);
    }
    public void SetHeaderLeaderboardText(string text)
    {
        headerLeaderboardText.text = text;
    }

    public void TurnOffLoadingCircle()
    {
        loadingCircleImage.gameObject.SetActive(false);
    }

    public void SetVisibleGooglePlayButton(bool isVisible)
    {
        SetActiveGooglePlayButtonObject(isVisible);
    }

    /// <summary>
    /// Every space becomes a line break, so "Weekly Top" shows as "Weekly" above "Top".
    /// </summary>
    private string FormatLeaderboardButtonText(string text)
    {
        return text.Replace(" ", System.Environment.NewLine);
    }

    private void TurnOnLoadingCircle()
    {
        loadingCircleImage.gameObject.SetActive(true);
    }

    private void SetActiveGooglePlayButtonObject(bool isActive)
    {
        googlePlayButtonGameObject.SetActive(isActive);
    }

    private void SetupGooglePlayButton()
    {
        googlePlayButtonTextLabel.text = topPlayersScreenSettings.GooglePlayButtonTopPlayersText;
    }
}
