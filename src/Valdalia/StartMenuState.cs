/*
 * Main menu state. On entry it enables the menu particles, resets the camera, starts the menu
 * music, hooks the back input, opens the start screen and creates a presenter that receives the
 * state machine and services. On exit it disables the particles, unhooks the input, disposes the
 * presenter and closes all screens.
 */
using Toolset.StateMachine;
using UnityEngine;
using Valdalia.Networking;
using Valdalia.Social;

namespace Valdalia
{
    public class StartMenuState : BaseState<StartMenuState>
    {
        private readonly IScreenManager screenManager;
        private IStartMenuScreenView startViewScreen;
        private readonly IPlayerSkinPicker playerSkinPicker;
        private readonly Background background;
        private readonly IPlayerCamera playerCamera;
        private readonly ISocialRegister socialRegister;
        private readonly SavedPlayerData savedPlayerData;
        private readonly IAchievementLoader achievementLoader;
        private readonly global::Valdalia.Monetization.AdViewsIncreaseSystem adViewsIncreaseSystem;

        /// <summary>
        /// Built anew on each entry and disposed on each exit.
        /// </summary>
        private StartMenuScreenViewPresenter startMenuScreenViewPresenter;

        public StartMenuState(
            IScreenManager screenManager,
            SavedPlayerData savedPlayerData,
            IPlayerSkinPicker playerSkinPicker,
            Background background,
            IPlayerCamera playerCamera,
            ISocialRegister socialRegister,
            IAchievementLoader achievementLoader,
            Monetization.AdViewsIncreaseSystem adViewsIncreaseSystem)
        {
            this.screenManager = screenManager;
            this.savedPlayerData = savedPlayerData;
            this.playerSkinPicker = playerSkinPicker;
            this.background = background;
            this.playerCamera = playerCamera;
            this.socialRegister = socialRegister;
            this.achievementLoader = achievementLoader;
            this.adViewsIncreaseSystem = adViewsIncreaseSystem;
        }

        protected override void StartState()
        {
            background.EnableMenuParticles(true);
            playerCamera.Reset();
            SoundManager.Instance.Play(SoundType.Music.MainMenu);
            // InputManager.OnInputBack is static, so StopState must remove this handler or it
            // would keep firing after the state ends.
            InputManager.OnInputBack += InputManager_OnInputBack;
            startViewScreen = screenManager.OpenScreen<StartMenuScreenView>();
            startMenuScreenViewPresenter = new StartMenuScreenViewPresenter(stateMachine, startViewScreen, savedPlayerData, socialRegister, achievementLoader, playerSkinPicker, screenManager);
            playerSkinPicker.SetCurrentSkin();

        }

        protected override void StopState()
        {
            background.EnableMenuParticles(false);
            InputManager.OnInputBack -= InputManager_OnInputBack;
            startMenuScreenViewPresenter.Dispose();
            screenManager.CloseAllScreens();
        }

        private void InputManager_OnInputBack()
        {
            // In this state, back closes only the current screen and does not leave the menu
            // state.
            screenManager.CloseCurrentScreen();
        }
    }
}
