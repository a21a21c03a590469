/*
 * Loading screen variant for reloading; its header text handling comes from LoadingScreenView.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadingScreenView : LoadingScreenView, IReloadingScreenView, ILoadingScreenView, IScreenView
{
	private new const string LoadingText = "Please wait until other players end game. \nStay on tune.";
}
