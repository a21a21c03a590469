/*
 * Runs a lobby screen that first shows a waiting header and a ready-player count, then switches to
 * a one-second countdown. Zenject passes in the joystick handler and text settings through
 * Construct, and Awake forwards setting-button clicks to OnSettingButtonClicked. Open puts the
 * labels in the waiting state, and StartCountdown swaps to the timer labels and starts
 * CountdownTimer. Close and SetVisible keep the current joystick's visibility in step with the
 * screen.
 */
using System;
using System.Collections;
using Valdalia;
using Valdalia.Settings;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class BRLobbyScreenView : ScreenView, IBRLobbyScreenView
{
    public event Action OnSettingButtonClicked;

    [Header("UI Texts")]
    [SerializeField] private Text waitingTextLabel = null;
    [SerializeField] private Text timerDynamicTextLabel = null;
    [SerializeField] private Text timerStaticTextLabel = null;
    [SerializeField] private Text playersReadyNumberText = null;
    [SerializeField] private Text playersReadyStaticTextLabel = null;
    [Header("UI Buttons")]
    [SerializeField] private Button settingButton = null;
    [Header("Canvas")]
    [SerializeField] private Canvas playerReadyCanvas = null;
    [SerializeField] private Canvas headerCanvas = null;

    private JoystickHandler joystickHandler;
    private BRLobbyScreenViewSettings brLobbyScreenViewSettings;

    /// <summary>
    /// Created once in Awake and yielded on every countdown tick, so no new wait object is
    /// allocated each second.
    /// </summary>
    private WaitForSeconds cachedWaitForOneSecond;

    [Inject]
    public void Construct(JoystickHandler joystickHandler,
        BRLobbyScreenViewSettings brLobbyScreenViewSettings)
    {
        this.joystickHandler = joystickHandler;
        this.brLobbyScreenViewSettings = brLobbyScreenViewSettings;
    }

    protected override void Awake()
    {
        base.Awake();

        settingButton.onClick.AddListener(() =>
        {
            OnSettingButtonClicked?.Invoke();
        });

        cachedWaitForOneSecond = new WaitForSeconds(1);
    }

    public override void Open(Action screenOpenedAction)
    {
        base.Open(screenOpenedAction);

        SetActiveCountdownText(false);
        SetActiveWaitingText(true);

        waitingTextLabel.text = brLobbyScreenViewSettings.HeaderWaitingText;
        playersReadyStaticTextLabel.text = brLobbyScreenViewSettings.PlayersReadyText;

        SetCanvasSortingOrder(playerReadyCanvas, 1);
        SetCanvasSortingOrder(headerCanvas, 1);
    }

    public override void Close(Action screenClosedAction)
    {
        joystickHandler.SetVisibleCurrentJoystick(false);

        base.Close(screenClosedAction);
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);

        joystickHandler.SetVisibleCurrentJoystick(isVisible);
    }

    /// <summary>
    /// The countdown coroutine belongs to this MonoBehaviour, so it stops if the GameObject is
    /// deactivated.
    /// </summary>
    public void StartCountdown(int countdownTime)
    {
        SetActiveCountdownText(true);
        SetActiveWaitingText(false);

        StartCoroutine(CountdownTimer(countdownTime));
    }

    public void SetPlayersReadyNumberText(int number)
    {
        playersReadyNumberText.text = number.ToString();
    }

    public void EnableJoystick()
    {
        joystickHandler.SetActiveCurrentJoystick(true, true);
        joystickHandler.SetVisibleCurrentJoystick(true);
    }

    private void SetCanvasSortingOrder(Canvas canvas, int order)
    {
        // Without overrideSorting, a nested canvas ignores its own sortingOrder and draws with its
        // parent's order.
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
    }

    private void SetOnlyHeaderText(string text)
    {
        waitingTextLabel.text = text;

        timerDynamicTextLabel.text = string.Empty;
        timerStaticTextLabel.text = string.Empty;
    }

    private void SetActiveCountdownText(bool isActive)
    {
        timerDynamicTextLabel.enabled = isActive;
        timerStaticTextLabel.enabled = isActive;
    }

    private void SetActiveWaitingText(bool isActive)
    {
        waitingTextLabel.enabled = isActive;
    }

    /// <summary>
    /// Counts down from time to 1, one second per step. Example: time 5 with
    /// TimeBeforeStartSoundSignal 3 shows 5, 4, 3, 2, 1, plays the counter sound on 3, 2 and 1,
    /// then clears the texts. A time of 0 or less skips the loop and clears them at once.
    /// </summary>
    private IEnumerator CountdownTimer(int time)
    {
        timerStaticTextLabel.text = brLobbyScreenViewSettings.HeaderCounterText;

        for (int currentCountdownTime = time; currentCountdownTime > 0; currentCountdownTime--)
        {
            timerDynamicTextLabel.text = currentCountdownTime.ToString();

            if (currentCountdownTime <= brLobbyScreenViewSettings.TimeBeforeStartSoundSignal)
            {
                SoundManager.Instance.Play(SoundType.SFX.GameStartCounter);
            }

            yield return cachedWaitForOneSecond;
        }

        // Runs only after the last one-second wait, so the final number stays on screen for a full
        // second before the header and timer labels are emptied.
        SetOnlyHeaderText(string.Empty);
    }
}
