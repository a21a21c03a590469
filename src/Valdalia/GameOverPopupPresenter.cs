/*
 * Fills the end-of-match popup and, when an end-game skin bonus is due, shows a skin bonus popup
 * over it. The constructor writes the header, place, score, compliment text and buttons into the
 * view and then starts its animation. It also subscribes to the view's buttons-will-show event and
 * to the achievement and bonus loader events. When the buttons are about to appear, an enabled
 * OnEndGame bonus that is not yet marked as shown disables the buttons and opens the bonus popup
 * one second later through the coroutine handler. Closing that popup hides both popups, applies
 * the bonus skin through the skin picker and runs the novice exit callback.
 */
using System;
using System.Collections;
using Valdalia.UI.Popup;
using UnityEngine;

namespace Valdalia
{
    public class GameOverPopupPresenter
    {
        private const string Tag = "GameOverPopupPresenter";
        
        private readonly IPostGamePopupView postGamePopup;
        private readonly IAchievementLoader achievementLoader;
        private readonly BonusHolder bonusHolder;
        private readonly IBonusLoader bonusLoader;
        private readonly IPopupFactory popupFactory;
        private readonly CoroutineHandler coroutineHandler;
        private readonly IPlayerSkinPicker playerSkinPicker;
        private readonly BodySettings bodySettings;

        /// <summary>
        /// Null until the delayed coroutine creates the bonus popup; the exit handler reads it
        /// again to unsubscribe and hide the popup.
        /// </summary>
        private ISkinBonusPopupView skinBonusPopupView;
        private Action noviceExitCallback;

        public GameOverPopupPresenter(IPostGamePopupView postGamePopup, IAchievementLoader achievementLoader,
            BRGameOverArgs args, Action exitButtonCallback, Action retryButtonCallback,
            BonusHolder bonusHolder, IBonusLoader bonusLoader, IPopupFactory popupFactory,
            CoroutineHandler coroutineHandler, IPlayerSkinPicker playerSkinPicker,
            BodySettings bodySettings, Action noviceExitCallback)
        {
            // With a null view the constructor logs an error and returns before it stores any
            // dependency or subscribes to anything.
            if (postGamePopup.IsNull())
            {
                GameLogger.Error($"{Tag} PostGameView NullReferenceException");
                return;
            }
            
            this.postGamePopup = postGamePopup;
            this.achievementLoader = achievementLoader;
            this.bonusHolder = bonusHolder;
            this.bonusLoader = bonusLoader;
            this.popupFactory = popupFactory;
            this.coroutineHandler = coroutineHandler;
            this.playerSkinPicker = playerSkinPicker;
            this.bodySettings = bodySettings;
            this.noviceExitCallback = noviceExitCallback;

            postGamePopup.OnButtonsWillShow += PostGamePopup_OnButtonsWillShow;
            achievementLoader.OnNewAchievementsUnlocked += PlayerAchievementSkinPicker_OnNewAchievementsUnlocked;
            bonusLoader.OnBonusesLoaded += BonusLoader_OnBonusesLoaded;

            // Only first place counts as a win; for example, place 2 of 30 gets the lose sound and
            // a lose header.
            bool isWinner = args.Place == 1;

            PlayGameLoseSound(isWinner);
            SetHeaderText(isWinner, args.IsDeadByPlayer, args.KillerName);
            postGamePopup.SetPlace(args.Place, args.TotalPlayersInGame);
            postGamePopup.SetScore(args.Score);
            postGamePopup.SetComplimentText(isWinner);
            // The view is handed both callbacks here; the presenter itself never invokes them.
            postGamePopup.SetButtons(exitButtonCallback, retryButtonCallback);
            postGamePopup.StartAnimation();
        }

        public void Dispose()
        {
            achievementLoader.OnNewAchievementsUnlocked -= PlayerAchievementSkinPicker_OnNewAchievementsUnlocked;
            achievementLoader.OnNewAchievementsUnlocked -= PlayerAchievementSkinPicker_OnNewAchievementsUnlocked;
            bonusLoader.OnBonusesLoaded -= BonusLoader_OnBonusesLoaded;
        }

        /// <summary>
        /// Picks one of three headers in priority order: the win header, then the killed-by-player
        /// header that shows killerName, then the zone header for any other loss.
        /// </summary>
        private void SetHeaderText(bool isWinner, bool isDeadByPlayer, in string killerName)
        {
            if (isWinner)
            {
                postGamePopup.SetActiveWinHeaderText();
                return;
            }

            if (isDeadByPlayer)
            {
                postGamePopup.SetActiveLoseByPlayerHeaderText(killerName);
                return;
            }

            postGamePopup.SetActiveLoseByZoneHeaderText();
        }

        /// <summary>
        /// The lose sound plays only for non-winners, and a win plays nothing here.
        /// </summary>
        private static void PlayGameLoseSound(in bool isWinner)
        {
            if (!isWinner)
            {
                SoundManager.Instance.Play(SoundType.SFX.GameLose);
            }
        }

        /// <summary>
        /// Waits delayTime seconds, then creates the popup and attaches the exit handler before
        /// Setup, so the handler is already in place when the bonus data is shown.
        /// </summary>
        private IEnumerator CreateSkinBonusPopup(BonusData bonusData, float delayTime =  0)
        {
            yield return new WaitForSeconds(delayTime);

            skinBonusPopupView = popupFactory.CreateSkinBonusPopup();

            skinBonusPopupView.OnExitButtonClicked += SkinBonusPopupView_OnExitButtonClicked;
            skinBonusPopupView.Setup(bonusData);
        }

        /// <summary>
        /// Passes true only when more than one achievement was unlocked, so 1 gives false and 3
        /// gives true.
        /// </summary>
        private void PlayerAchievementSkinPicker_OnNewAchievementsUnlocked(int numberOfNewAchievements)
        {
            postGamePopup.SetAchievementText(numberOfNewAchievements > 1);
        }

        private void PostGamePopup_OnButtonsWillShow()
        {
            // Only the bonus registered for the OnEndGame show type is considered.
            BonusData bonusData = bonusHolder.GetBonusDataByShowType(BonusData.ShowPopupType.OnEndGame);

            // The popup is offered once per bonus id. The shown flag is written right after the
            // delayed popup is scheduled, so a later match with the same bonus skips it even
            // though the popup itself appears a second later.
            if (bonusData != null && bonusData.IsEnabled && !GamePrefs.IsPopupForBonusWasShown(bonusData.Id))
            {
                // The buttons stay disabled while the bonus popup is pending, and closing the
                // bonus popup hides the whole post-game popup.
                postGamePopup.DisableButtons();
                coroutineHandler.StartCoroutine(CreateSkinBonusPopup(bonusData, 1f));
                GamePrefs.SetPopupForBonusWasShown(bonusData.Id, true);
            }
        }

        private void BonusLoader_OnBonusesLoaded()
        {
        }

        /// <summary>
        /// Unsubscribes first so a second click can't run this again, then hides both popups,
        /// equips the skin that bodySettings maps to the bonus id, and runs noviceExitCallback if
        /// one was given.
        /// </summary>
        private void SkinBonusPopupView_OnExitButtonClicked(BonusData bonusData)
        {
            skinBonusPopupView.OnExitButtonClicked -= SkinBonusPopupView_OnExitButtonClicked;
            skinBonusPopupView.Hide();
            postGamePopup.Hide();
            playerSkinPicker.SetCurrentSkin(bodySettings.GetSkinByBonusId(bonusData.Id).SkinId);
            noviceExitCallback?.Invoke();
        }
    }
}
