/*
 * Keeps opened screens on a stack. OpenScreen hides the current screen, instantiates the requested
 * prefab under the main canvas, pushes it and opens it. CloseCurrentScreen pops back to the screen
 * below, and CloseAllScreens closes and removes every screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager : IScreenManager
{
	private const string Tag = "ScreenManager";

	private const string ScreensResourcePath = "Screens";

	private readonly UIPrefabsDataContainer prefabsDataContainer;

	private readonly MainCanvas mainCanvas;

	private IScreenView activeScreenView;

	public IScreenView ActiveScreenView => activeScreenView;

	private readonly Stack<IScreenView> screensStack = new Stack<IScreenView>();

	public ScreenManager(MainCanvas mainCanvas, UIPrefabsDataContainer prefabsDataContainer) {
		this.mainCanvas = mainCanvas;
		this.prefabsDataContainer = prefabsDataContainer;
	}

	public T OpenScreen<T>(Action screenOpenedAction = null) where T : ScreenView {
		T prefab = prefabsDataContainer.GetPrefab<T>();
		// A missing prefab is logged and null is returned, leaving the current screen and the
		// stack untouched.
		if (prefab == null) {
			GameLogger.Error($"{Tag}: CreateScreen: Screen prefab name of type <{typeof(T)}> should be <{typeof(T)}> and located in <Resources/Screens> folder.");
			return null;
		}
		if (activeScreenView != null) {
			activeScreenView.SetVisible(isVisible: false);
		}
		activeScreenView = UnityEngine.Object.Instantiate(prefab, mainCanvas.ScreenViewContainerTrasform);
		screensStack.Push(activeScreenView);
		activeScreenView.Open(screenOpenedAction);
		return activeScreenView as T;
	}

	public bool CloseCurrentScreen(Action screenClosedAction = null) {
		bool result = false;
		// The bottom screen is never closed here; with one screen or none the call returns false.
		if (screensStack.Count <= 1) {
			return result;
		}
		// Entries that IsNull flags are dropped without Close. For example, with A below a
		// destroyed B, B is discarded, A is shown again and the result is false.
		while (screensStack.Count > 1) {
			IScreenView screenView = screensStack.Pop();
			if (!screenView.IsNull()) {
				screenView.Close(screenClosedAction);
				result = true;
				break;
			}
		}
		activeScreenView = screensStack.Peek();
		activeScreenView.SetVisible(isVisible: true);
		return result;
	}

	public void CloseAllScreens() {
		while (screensStack.Count > 0) {
			IScreenView screenView = screensStack.Pop();
			if (!screenView.IsNull()) {
				screenView.Close();
			}
		}
		activeScreenView = null;
	}
}
