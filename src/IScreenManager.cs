using System;

public interface IScreenManager
{
	/// <summary>
	/// Returns null, and leaves the current screen as it is, when no prefab of type T is known.
	/// </summary>
	T OpenScreen<T>(Action screenOpenedAction = null) where T : ScreenView;

	bool CloseCurrentScreen(Action screenClosedAction = null);

	void CloseAllScreens();
}
