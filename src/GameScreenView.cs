/*
 * Runs a heads-up game screen. Awake turns split and settings clicks into OnSplitClick and
 * OnSettingClick, and Zenject supplies the joystick handler and text settings through Construct.
 * Open shows the inventory and leaderboard, enables the joystick, zeroes the score, hides the
 * merge timer and fills the static texts. Close hides those views, removes item markers and
 * deactivates the joystick before the base close. Between the two, callers push values through
 * SetScore and SetMergeTime, and child views are reached through the read-only properties.
 */
using System;
using Valdalia;
using Valdalia.Settings;
using Valdalia.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GameScreenView : ScreenView, IGameScreenView
{
    public event Action OnSplitClick;
    public event Action OnSettingClick;

    [SerializeField, Header("Buttons")]
    private Button splitButton = null;

    [SerializeField]
    private Button settingButton = null;

    [SerializeField, Header("Items")]
    private SpawnItemMarker spawnItemMarker = null;
    [SerializeField] private InventoryView inventoryView = null;
    [SerializeField]
    private ItemChangerView itemChangerView = null;

    [SerializeField, Header("Leaderboard")]
    private LeaderboardView leaderboardView = null;

    [SerializeField, Header("Text fields")]
    private Text scoreText = null;
    [SerializeField]
    private Text scoreStaticTextLabel = null;

    [Header("Main Hint Text")]
    [SerializeField] private GameObject mainHintTextContainer = null;
    [SerializeField] private Text mainHintTextFirstPartLabel = null;
    [SerializeField] private Text mainHintTextSecondPartLabel = null;

    [SerializeField, Header("BR Components")]
    private BRTimerView brTimerView = null;

    [Header("Effects Pintogram View")]
    [SerializeField] private EffectsPictogramsView effectsPictogramsView = null;

    [SerializeField, Header("Merge Timer")]
    private Text mergeTimerDynamicLabel = null;
    [SerializeField]
    private Text mergeTimerStaticLabel = null;
    [SerializeField]
    private CanvasGroup mergeTimerCanvasGroup = null;

    private JoystickHandler joystickHandler;
    private GameScreenViewSettings gameScreenViewSettings;

    private const string SplitButton = "Split";
    private const float DefaultScore = 0;

    public IInventoryView InventoryView
    {
        get
        {
            return inventoryView;
        }
    }

    public ILeaderboardView LeaderboardView
    {
        get
        {
            return leaderboardView;
        }
    }

    public IItemChangerView ItemChangerView
    {
        get
        {
            return itemChangerView;
        }
    }

    public IEffectsPictogramsView EffectsPictogramsView
    {
        get
        {
            return effectsPictogramsView;
        }
    }

    public BRTimerView BRTimerView
    {
        get
        {
            return brTimerView;
        }
    }

    public SpawnItemMarker SpawnItemMarker
    {
        get
        {
            return spawnItemMarker;
        }
    }

    [Inject]
    public void Construct(JoystickHandler joystickHandler, GameScreenViewSettings gameScreenViewSettings)
    {
        this.joystickHandler = joystickHandler;
        this.gameScreenViewSettings = gameScreenViewSettings;
    }

    protected override void Awake()
    {
        base.Awake();

        splitButton.onClick.AddListener(() =>
        {
            OnSplitClick?.Invoke();
        });

        settingButton.onClick.AddListener(() =>
        {
            OnSettingClick?.Invoke();
        });
    }

    public override void Open(Action screenOpenedAction)
    {
        base.Open(screenOpenedAction);

        inventoryView.Show();
        leaderboardView.Show();

        joystickHandler.SetActiveCurrentJoystick(true, false);
        joystickHandler.SetVisibleCurrentJoystick(true);

        SetScore(DefaultScore);
        // Keeps the merge timer hidden until SetMergeTime receives a positive value.
        SetupMergeTimer();

        scoreStaticTextLabel.text = gameScreenViewSettings.ScoreStaticText;

        brTimerView.Setup(gameScreenViewSettings);

        // The hint is optional: only the first-part label is checked, and when it is set, the
        // container and the second label must be assigned too.
        if (mainHintTextFirstPartLabel != null)
        {
            SetMainHintText();
            StartShowMainHint();
        }
    }

    public override void Close(Action screenClosedAction)
    {
        inventoryView.Hide();
        leaderboardView.Hide();

        spawnItemMarker.RemoveAllMarkers();

        // Unlike Open, this only deactivates the joystick through SetActiveCurrentJoystick and
        // leaves its visibility alone.
        joystickHandler.SetActiveCurrentJoystick(false, true);

        base.Close(screenClosedAction);
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);

        // Ties joystick visibility to the screen's, so hiding the screen also hides the joystick.
        joystickHandler.SetVisibleCurrentJoystick(isVisible);
    }

    public void SetScore(float score)
    {
        // Scales by UIConstants.MagicMassMultiplayer and truncates toward zero: a product of 123.9
        // shows 123, and -0.5 shows 0.
        int convertedScore = (int)(score * UIConstants.MagicMassMultiplayer);

        scoreText.text = convertedScore.ToString();
    }

    public void SetMergeTime(int mergeTime)
    {
        SetMergeTimerTime(mergeTime);
    }

    private void SetMainHintText()
    {
        mainHintTextFirstPartLabel.text = gameScreenViewSettings.MainHintTextFirstPart;
        mainHintTextSecondPartLabel.text = gameScreenViewSettings.MainHintTextSecondPart;
    }

    private void StartShowMainHint()
    {
        mainHintTextContainer.SetActive(true);
        this.StartTimer(gameScreenViewSettings.MainHintTextLifeTime, DisableMainHintText);
    }

    private void DisableMainHintText()
    {
        mainHintTextContainer.SetActive(false);
    }

    private void SetupMergeTimer()
    {
        mergeTimerStaticLabel.text = gameScreenViewSettings.MergeTimerStaticText;

        // The timer is hidden through the CanvasGroup rather than deactivated, so
        // SetMergeTimerTime can show it by alpha alone; with raycasts off, the invisible timer
        // never blocks touches on controls beneath it.
        mergeTimerCanvasGroup.alpha = 0.0f;
        mergeTimerCanvasGroup.interactable = false;
        mergeTimerCanvasGroup.blocksRaycasts = false;
    }

    private void SetMergeTimerTime(int mergeTime)
    {
        mergeTimerDynamicLabel.text = mergeTime.ToString();
        // Only alpha changes: 3 shows the label, while 0 or less hides it even though its text
        // still holds that number, and raycasts stay off.
        mergeTimerCanvasGroup.alpha = mergeTime > 0 ? 1.0f : 0.0f;
    }
}
