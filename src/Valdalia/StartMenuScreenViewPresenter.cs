/*
 * Connects the start menu view to the skin picker, social sign-in, saved player data and the state
 * machine. The constructor subscribes to every event and fills in the name field and the Google
 * Play button. Dispose removes the same subscriptions, and until it is called the view and
 * services keep calling this presenter's handlers. Menu buttons map to state machine transitions,
 * except settings, which opens a screen through the screen manager. Skin changes flow from the
 * picker back into the view, and an achievement update asks the picker to set the current skin
 * again.
 */
using Valdalia.Social;
using Toolset.StateMachine;

namespace Valdalia
{
    public class StartMenuScreenViewPresenter
    {
        private readonly IStartMenuScreenView startMenuScreenView;
        private readonly IStateMachine stateMachine;
        private readonly ISocialRegister socialRegister;
        private readonly IPlayerSkinPicker playerSkinPicker;
        private readonly IScreenManager screenManager;
        private readonly IAchievementLoader achievementLoader;
        private readonly SavedPlayerData savedPlayerData;

        public StartMenuScreenViewPresenter(IStateMachine stateMachine, IStartMenuScreenView startMenuScreenView,
            SavedPlayerData savedPlayerData, ISocialRegister socialRegister, IAchievementLoader achievementLoader,
            IPlayerSkinPicker playerSkinPicker, IScreenManager screenManager)
        {
            this.stateMachine = stateMachine;
            this.savedPlayerData = savedPlayerData;
            this.startMenuScreenView = startMenuScreenView;
            this.socialRegister = socialRegister;
            this.playerSkinPicker = playerSkinPicker;
            this.screenManager = screenManager;
            this.achievementLoader = achievementLoader;

            socialRegister.OnSignInSuccess += SocialRegister_OnSignInSuccess;
            achievementLoader.OnAchievementsUpdated += AchievementLoader_OnAchievementsUpdated;
            startMenuScreenView.OnPlayerNameChange += StartMenuScreenView_OnPlayerNameChange;
            playerSkinPicker.OnSkinChanged += PlayerSkinPickerOnSkinChanged;
            playerSkinPicker.OnNoneSkinChosen += PlayerSkinPicker_OnNoneSkinChosen;
            startMenuScreenView.OnPlayButtonClick += StartMenuScreenView_OnPlayButtonClick;
            startMenuScreenView.OnTopPlayersButtonClick += StartMenuScreenView_OnTopPlayersButtonClick;
            startMenuScreenView.OnWikiButtonClicked += StartMenuScreenView_OnWikiButtonClicked;
            startMenuScreenView.OnGooglePlayButtonClicked += StartMenuScreenView_OnGooglePlayButtonClicked;
            startMenuScreenView.OnSettingsButtonClicked += StartMenuScreenView_OnSettingsButtonClicked;
            startMenuScreenView.OnPreviousSkinButtonClick += StartMenuScreenView_OnPreviousSkinButtonClick;
            startMenuScreenView.OnNextSkinButtonClick += StartMenuScreenViewOnNextSkinButtonClick;
            // The skin library button, a skin cell and the none cell all lead to the same
            // SkinLibrary transition.
            startMenuScreenView.OnSkinLibraryButtonClicked += StartMenuScreenView_OnSkinLibraryButtonClicked;
            startMenuScreenView.OnCellButtonClicked += StartMenuScreenView_OnSkinLibraryButtonClicked;
            startMenuScreenView.OnNoneCellButtonClicked += StartMenuScreenView_OnSkinLibraryButtonClicked;

            // The saved name is shown at start, and later edits flow back through
            // StartMenuScreenView_OnPlayerNameChange.
            startMenuScreenView.SetPlayerName(savedPlayerData.EnteredPlayerName);
            // The Google Play button is visible only while the user is not authenticated.
            startMenuScreenView.SetGooglePlayButtonVisible(!socialRegister.IsUserAuthenticated());
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions one for one, including the three events that
        /// share the skin library handler.
        /// </summary>
        public void Dispose()
        {
            socialRegister.OnSignInSuccess -= SocialRegister_OnSignInSuccess;
            achievementLoader.OnAchievementsUpdated -= AchievementLoader_OnAchievementsUpdated;
            startMenuScreenView.OnPlayerNameChange -= StartMenuScreenView_OnPlayerNameChange;
            playerSkinPicker.OnSkinChanged -= PlayerSkinPickerOnSkinChanged;
            playerSkinPicker.OnNoneSkinChosen -= PlayerSkinPicker_OnNoneSkinChosen;
            startMenuScreenView.OnPlayButtonClick -= StartMenuScreenView_OnPlayButtonClick;
            startMenuScreenView.OnTopPlayersButtonClick -= StartMenuScreenView_OnTopPlayersButtonClick;
            startMenuScreenView.OnWikiButtonClicked -= StartMenuScreenView_OnWikiButtonClicked;
            startMenuScreenView.OnGooglePlayButtonClicked -= StartMenuScreenView_OnGooglePlayButtonClicked;
            startMenuScreenView.OnSettingsButtonClicked -= StartMenuScreenView_OnSettingsButtonClicked;
            startMenuScreenView.OnPreviousSkinButtonClick -= StartMenuScreenView_OnPreviousSkinButtonClick;
            startMenuScreenView.OnNextSkinButtonClick -= StartMenuScreenViewOnNextSkinButtonClick;
            startMenuScreenView.OnSkinLibraryButtonClicked -= StartMenuScreenView_OnSkinLibraryButtonClicked;
            startMenuScreenView.OnCellButtonClicked -= StartMenuScreenView_OnSkinLibraryButtonClicked;
            startMenuScreenView.OnNoneCellButtonClicked -= StartMenuScreenView_OnSkinLibraryButtonClicked;
        }

        /// <summary>
        /// A successful sign-in hides the button, and a failed one shows it again so the user can
        /// retry.
        /// </summary>
        private void SocialRegister_OnSignInSuccess(bool isSuccess)
        {
            startMenuScreenView.SetGooglePlayButtonVisible(!isSuccess);
        }

        /// <summary>
        /// Forwards the picker's selection to the view in two calls: first the material and sprite
        /// with the unlock animation flag, then the name, slot counts, ability details and bonus
        /// count.
        /// </summary>
        private void PlayerSkinPickerOnSkinChanged(PlayerSkinSelectedEventArgs selectedDataEventArgs)
        {
            startMenuScreenView.SetSkinSprite(selectedDataEventArgs.BodySkinMaterial,
                selectedDataEventArgs.BodySkinSprite, selectedDataEventArgs.IsNeedUnlockedAnimation);
            
            startMenuScreenView.SetSkinInfo(selectedDataEventArgs.SkinName,
                selectedDataEventArgs.InventorySlotsCount, selectedDataEventArgs.PassivesSlotsCount,
                selectedDataEventArgs.StartAbilityImage, selectedDataEventArgs.BonusCount, 
                selectedDataEventArgs.HasSpecialAbility, selectedDataEventArgs.SpecialAbilityColor);
        }

        /// <summary>
        /// Only switches the none cell on; this presenter never switches it off.
        /// </summary>
        private void PlayerSkinPicker_OnNoneSkinChosen()
        {
            startMenuScreenView.SetActiveNoneSkinCell(true);
        }

        /// <summary>
        /// Calls the picker's parameterless SetCurrentSkin; any OnSkinChanged it raises comes back
        /// through PlayerSkinPickerOnSkinChanged.
        /// </summary>
        private void AchievementLoader_OnAchievementsUpdated()
        {
            playerSkinPicker.SetCurrentSkin();
        }

        /// <summary>
        /// Every name change event is saved at once, with no validation in this class.
        /// </summary>
        private void StartMenuScreenView_OnPlayerNameChange(string name)
        {
            savedPlayerData.SetName(name);
        }

        private void StartMenuScreenViewOnNextSkinButtonClick()
        {
            playerSkinPicker.ChooseNextSkin();
        }

        private void StartMenuScreenView_OnPreviousSkinButtonClick()
        {
            playerSkinPicker.ChoosePreviousSkin();
        }

        private void StartMenuScreenView_OnTopPlayersButtonClick()
        {
            stateMachine.GoTo(StateId.TopPlayers);
        }

        /// <summary>
        /// Play only moves the state machine to GameConnection; this presenter does nothing else
        /// toward starting a match.
        /// </summary>
        private void StartMenuScreenView_OnPlayButtonClick()
        {
            stateMachine.GoTo(StateId.GameConnection);
        }

        private void StartMenuScreenView_OnWikiButtonClicked()
        {
            stateMachine.GoTo(StateId.Wiki);
        }

        /// <summary>
        /// Starts sign-in, and the result comes back through SocialRegister_OnSignInSuccess.
        /// </summary>
        private void StartMenuScreenView_OnGooglePlayButtonClicked()
        {
            socialRegister.SignIn();
        }

        private void StartMenuScreenView_OnSkinLibraryButtonClicked()
        {
            stateMachine.GoTo(StateId.SkinLibrary);
        }

        /// <summary>
        /// Settings open through the screen manager rather than through a state transition.
        /// </summary>
        private void StartMenuScreenView_OnSettingsButtonClicked()
        {
            screenManager.OpenScreen<SettingsScreenView>();
        }
    }
}
