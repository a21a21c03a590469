/*
 * Menu state for the skin library screen. On entry it opens the screen, hooks its play, ads, back
 * and skin-selection events, and loads the skin list at the saved skin. On exit it unhooks them
 * and closes all screens. Play leads to the game connection state and back leads to the main menu.
 * A selected skin is saved only when the lock helper reports it available. A successful rewarded
 * video is credited through the ad-views system before the screen refreshes.
 */
using Toolset.StateMachine;
using Valdalia.Monetization;
using Valdalia.Skin;
using Valdalia.UI;
using UnityEngine;
using UnityEngine.UI;


namespace Valdalia
{
    public class SkinLibraryState : BaseState<SkinLibraryState>
    {
        private readonly IScreenManager screenManager;
        /// <summary>
        /// Not readonly because each StartState replaces it with the newly opened screen, and
        /// StopState uses that same instance to unhook the events.
        /// </summary>
        private ISkinLibraryScreenView skinLibraryScreenView;
        private readonly IPlayerSkinPicker playerSkinPicker;

        private readonly IMonetizationManager monetizationManager;
        private readonly ISkinLockHelper skinLockHelper;
        private readonly AdViewsIncreaseSystem adViewsIncreaseSystem;
        private readonly SavedPlayerData savedPlayerData;
        private readonly BodySettings bodySettings;


        public SkinLibraryState(
            IScreenManager screenManager,
            SavedPlayerData savedPlayerData,
            IPlayerSkinPicker playerSkinPicker,
            IMonetizationManager monetizationManager,
            ISkinLockHelper skinLockHelper,
            AdViewsIncreaseSystem adViewsIncreaseSystem,
            BodySettings bodySettings)
        {
            this.screenManager = screenManager;
            this.savedPlayerData = savedPlayerData;
            this.playerSkinPicker = playerSkinPicker;
            this.monetizationManager = monetizationManager;
            this.skinLockHelper = skinLockHelper;
            this.adViewsIncreaseSystem = adViewsIncreaseSystem;
            this.bodySettings = bodySettings;
        }

        protected override void StartState()
        {
            skinLibraryScreenView = screenManager.OpenScreen<SkinLibraryScreenView>();
            skinLibraryScreenView.OnPlayButtonClicked += SkinLibraryScreenView_OnPlayButtonClicked;
            skinLibraryScreenView.OnAdsButtonClicked += SkinLibraryScreenView_OnAdsButtonClicked;
            skinLibraryScreenView.OnBackButtonClicked += SkinLibraryScreenView_OnBackButtonClicked;
            skinLibraryScreenView.OnSkinDataSelected += SkinLibraryScreenView_OnSkinSelected;
            SetSelectedSkin();
        }

        protected override void StopState()
        {
            skinLibraryScreenView.OnPlayButtonClicked -= SkinLibraryScreenView_OnPlayButtonClicked;
            skinLibraryScreenView.OnAdsButtonClicked -= SkinLibraryScreenView_OnAdsButtonClicked;
            skinLibraryScreenView.OnBackButtonClicked -= SkinLibraryScreenView_OnBackButtonClicked;
            skinLibraryScreenView.OnSkinDataSelected -= SkinLibraryScreenView_OnSkinSelected;
            screenManager.CloseAllScreens();
        }

        /// <summary>
        /// A saved ID that names no skin falls back to the first skin.
        /// </summary>
        private void SetSelectedSkin()
        {
            // Finds the saved skin's position in GetAllSkins, for example 2 for the third skin.
            // IndexOf returns -1 when the skin is not in the array.
            int savedSkinIndex = System.Array.IndexOf(bodySettings.GetAllSkins(), bodySettings.GetSkinBySkinId(savedPlayerData.SkinID));
            skinLibraryScreenView.LoadSkins(Mathf.Max(savedSkinIndex, 0));
        }

        #region callbacks

        private void SkinLibraryScreenView_OnPlayButtonClicked()
        {
            stateMachine.GoTo(StateId.GameConnection);
        }

        private void SkinLibraryScreenView_OnAdsButtonClicked()
        {
            monetizationManager.ShowRewardedVideo((status =>
            {
                // A cancelled or failed video does nothing. A successful one is credited, and the
                // screen refreshes only if that credit also succeeds.
                if (status == AdResultStatus.Succeeded)
                    adViewsIncreaseSystem.IncreaseAdViews(isSuccess =>
                    {
                        if (isSuccess)
                            skinLibraryScreenView.UpdateData();
                    });
            }));
        }

        private void SkinLibraryScreenView_OnBackButtonClicked()
        {
            stateMachine.GoTo(StateId.MainMenu);
        }

        private void SkinLibraryScreenView_OnSkinSelected(SkinData skinData)
        {
            // Selecting a skin that is not available leaves the saved skin ID unchanged.
            if (skinLockHelper.IsSkinAvailable(skinData))
            {
                savedPlayerData.SetSkinID(skinData.SkinId);
            }
        }

        #endregion
    }
}
