/*
 * Settings panel with three on/off toggles (sound, vibration, joystick mode) and an optional leave
 * button, with labels and sprites taken from injected settings. Construct supplies dependencies,
 * Awake wires button clicks, and Open refreshes each toggle's sprite from the stored preferences
 * and hides the leave button. Setup reveals the leave button only when given a callback. Each
 * toggle press flips the stored preference and redraws its sprite from the value read back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public interface ISettingsScreenView
{
    void Setup(System.Action leaveButtonCallback = null);
}

public class SettingsScreenView : ScreenView, ISettingsScreenView
{
    [SerializeField, Header("Buttons")]
    Button exitButton;

    [SerializeField]
    Button leaveGameButton;

    [SerializeField]
    Text leaveGameButtonText;

    [SerializeField, Header("Sound")]
    Button soundButton;

    [SerializeField]
    Image soundButtonImage;

    [SerializeField]
    Text soundText;

    [SerializeField, Header("Vibration")]
    Button vibrationButton;

    [SerializeField]
    Image vibrationButtonImage;

    [SerializeField]
    Text vibrationText;

    [SerializeField, Header("Fixed joystick")]
    Button floatingJoystickButton;

    [SerializeField]
    Image floatingJoystickButtonImage;

    [SerializeField]
    Text floatingJoystickText;

    Valdalia.InputManager inputManager;
    Valdalia.JoystickHandler joystickHandler;
    Valdalia.UI.Settings.SettingsScreenSettings settingsScreenSettings;

    System.Action leaveButtonCallback;

    /// <summary>
    /// Awake and every setup step read these fields, so injection must happen before Awake runs;
    /// inputManager is dereferenced there to build the exit listener.
    /// </summary>
    [Inject]
    public void Construct(Valdalia.InputManager inputManager, Valdalia.JoystickHandler joystickHandler, Valdalia.UI.Settings.SettingsScreenSettings settingsScreenSettings)
    {
        this.inputManager = inputManager;
        this.joystickHandler = joystickHandler;
        this.settingsScreenSettings = settingsScreenSettings;
    }

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();
        exitButton?.onClick.AddListener(inputManager.MoveBack);
        leaveGameButton?.onClick.AddListener(OnLeaveButtonPresed);
        soundButton?.onClick.AddListener(OnSoundButtonPressed);
        vibrationButton?.onClick.AddListener(OnVibrationButtonPressed);
        floatingJoystickButton?.onClick.AddListener(OnFloatingJoystickButtonPressed);
    }
    #endregion

    /// <summary>
    /// Calls the base first, so screenOpenedAction runs before the toggles and leave button are
    /// refreshed.
    /// </summary>
    public override void Open(System.Action screenOpenedAction)
    {
        base.Open(screenOpenedAction);

        SetupSoundButton();
        SetupVibrationButton();
        SetupFloatingJoystickButton();
        if (leaveGameButtonText != null) leaveGameButtonText.text = settingsScreenSettings.LeaveGameButtonText;

        // Hidden on every open; a caller that wants the leave button must call Setup after Open,
        // or this line hides it again.
        leaveGameButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// A null callback leaves the button as it is rather than hiding it, and also clears any
    /// earlier callback so pressing the button does nothing.
    /// </summary>
    public void Setup(System.Action leaveButtonCallback = null)
    {
        this.leaveButtonCallback = leaveButtonCallback;
        if (leaveButtonCallback != null) leaveGameButton.gameObject.SetActive(true);
    }

    void SetupSoundButton()
    {
        UpdateButtonImage(soundButtonImage, Valdalia.GamePrefs.IsSoundEnabled);
        if (soundText != null) soundText.text = settingsScreenSettings.SoundText;
    }

    void SetupVibrationButton()
    {
        UpdateButtonImage(vibrationButtonImage, Valdalia.GamePrefs.IsVibrationEnabled);
        if (vibrationText != null) vibrationText.text = settingsScreenSettings.VibrationText;
    }

    void SetupFloatingJoystickButton()
    {
        UpdateButtonImage(floatingJoystickButtonImage, Valdalia.GamePrefs.IsFixedJoystickEnabled);
        if (floatingJoystickText != null) floatingJoystickText.text = settingsScreenSettings.FloatingJoystickText;
    }

    /// <summary>
    /// A missing image is skipped; otherwise true picks the enabled sprite and false the disabled
    /// one.
    /// </summary>
    void UpdateButtonImage(Image buttonImage, bool isEnabled)
    {
        if (buttonImage != null) buttonImage.sprite = isEnabled ? settingsScreenSettings.EnabledSettingSprite : settingsScreenSettings.DisabledSettingSprite;
    }

    void OnSoundButtonPressed()
    {
        Valdalia.GamePrefs.SetSoundEnabled(!Valdalia.GamePrefs.IsSoundEnabled);
        UpdateButtonImage(soundButtonImage, Valdalia.GamePrefs.IsSoundEnabled);
    }

    void OnVibrationButtonPressed()
    {
        Valdalia.GamePrefs.SetVibrationEnabled(!Valdalia.GamePrefs.IsVibrationEnabled);
        UpdateButtonImage(vibrationButtonImage, Valdalia.GamePrefs.IsVibrationEnabled);
    }

    /// <summary>
    /// The sprite is redrawn from the fixed-joystick preference read after the switch, so it shows
    /// whatever state the switch left.
    /// </summary>
    void OnFloatingJoystickButtonPressed()
    {
        SwitchJoystick();
        UpdateButtonImage(floatingJoystickButtonImage, Valdalia.GamePrefs.IsFixedJoystickEnabled);
    }

    void OnLeaveButtonPresed() => leaveButtonCallback?.Invoke();

    void SwitchJoystick() => joystickHandler.SwitchJoystick(true, false);
}
