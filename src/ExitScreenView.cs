/*
 * Exit confirmation screen. Start fills its message and button labels from ExitScreenSettings, Yes
 * runs the callback Setup last stored, and No calls the injected InputManager's MoveBack.
 */
using System;
using Valdalia;
using Valdalia.UI.Settings;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ExitScreenView : ScreenView
{
	[SerializeField]
	[Header("Text")]
	private Text exitText;

	[SerializeField]
	private Text yesButtonTextLabel;

	[SerializeField]
	private Text noButtonTextLabel;

	[Header("Buttons")]
	[SerializeField]
	private Button yesButton;

	[SerializeField]
	private Button noButton;

	[Header("Background")]
	[SerializeField]
	private RectTransform backgroundRectTransform;

	private InputManager inputManager;

	private ExitScreenSettings exitScreenSettings;

	private Action yesButtonAction;

	[Inject]
	public void Construct(InputManager inputManager, ExitScreenSettings exitScreenSettings) {
		this.inputManager = inputManager;
		this.exitScreenSettings = exitScreenSettings;
	}

	/// <summary>
	/// Awake reads inputManager to wire the No button, so injection must have run before it.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		yesButton.onClick.AddListener(YesButtonClicked);
		noButton.onClick.AddListener(inputManager.MoveBack);
		SetupBackground();
	}

	private void Start() {
		exitText.text = exitScreenSettings.ExitNotificationText;
		yesButtonTextLabel.text = exitScreenSettings.YesButtonText;
		noButtonTextLabel.text = exitScreenSettings.NoButtonText;
	}

	public void Setup(Action yesButtonAction) {
		this.yesButtonAction = yesButtonAction;
	}

	/// <summary>
	/// Before Setup is called, or when the stored callback is null, pressing Yes does nothing.
	/// </summary>
	private void YesButtonClicked() {
		yesButtonAction?.Invoke();
	}

	/// <summary>
	/// Sets sizeDelta to zero on x and to the rect's current width on y; a missing background is
	/// skipped.
	/// </summary>
	private void SetupBackground() {
		if (backgroundRectTransform != null) {
			Rect rect = backgroundRectTransform.rect;
			float width = rect.width;
			backgroundRectTransform.sizeDelta = new Vector2(0f, width);
		}
	}
}
