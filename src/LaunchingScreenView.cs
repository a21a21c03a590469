/*
 * Launching screen that cycles through the texts in LaunchingViewSettings once opened, showing the
 * next one every ChangeTextTime seconds.
 */
using Valdalia;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LaunchingScreenView : ScreenView, ILaunchingScreenView
{
	private const string LoadingCircleQuad = "LoadingSkinQuad";

	[SerializeField]
	[Header("Components")]
	private Text loadingText;

	private LaunchingViewSettings launchingViewTextsSettings;

	private bool isNeedTextTimer;

	private float textTimer;

	private int currentTextIndex;

	[Inject]
	public void Construct(LaunchingViewSettings launchingViewTextsSettings, UISettings uiSettings) {
		this.launchingViewTextsSettings = launchingViewTextsSettings;
	}

	private void Update() {
		if (isNeedTextTimer) {
			textTimer += Time.deltaTime;
			if (textTimer >= launchingViewTextsSettings.ChangeTextTime) {
				// Zeroing the timer drops any time past ChangeTextTime.
				textTimer = 0f;
				IncrementTextIndex();
				SetLaunchingText();
			}
		}
	}

	public override void Open(System.Action screenOpenedAction = null) {
		base.Open(screenOpenedAction);
		// With no texts the timer never starts, so GetLaunchingText is never called.
		if (launchingViewTextsSettings.LaunchingTextsLength > 0) {
			isNeedTextTimer = true;
			SetLaunchingText();
		}
	}

	private void SetLaunchingText() {
		loadingText.text = launchingViewTextsSettings.GetLaunchingText(currentTextIndex);
	}

	/// <summary>
	/// Wraps to the first text after the last; with three texts, index 2 advances to 0.
	/// </summary>
	private void IncrementTextIndex() {
		int launchingTextsLength = launchingViewTextsSettings.LaunchingTextsLength;
		currentTextIndex++;
		currentTextIndex = (currentTextIndex >= launchingTextsLength) ? 0 : currentTextIndex;
	}
}
