/*
 * Loading screen whose header shows either the fixed "loading..." text or a string the caller
 * supplies.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenView : ScreenView, ILoadingScreenView, IScreenView
{
	private const string LoadingCircleQuad = "LoadingSkinQuad";

	protected const string LoadingText = "loading...";

	[SerializeField]
	private Text hederText;

	public void SetLoadingText() {
		hederText.text = LoadingText;
	}

	public void SetLoadingText(string text) {
		hederText.text = text;
	}
}
