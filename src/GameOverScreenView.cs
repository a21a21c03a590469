/*
 * Game-over screen whose reload button logs a debug line and raises OnReloadClick for its
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenView : ScreenView, IGameOverScreenView, IScreenView
{
	private const string Tag = "GameOverView";

	[SerializeField]
	private Button reload;

	public event Action OnReloadClick;

	protected override void Awake() {
		base.Awake();
		reload.onClick.AddListener(delegate {
			GameLogger.Debug("GameOverView: OnReloadButtonClick");
			this.OnReloadClick.SafeInvoke();
		});
	}
}
