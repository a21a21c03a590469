/*
 * Post-game view: win, zone-loss or named-player-loss header, place out of max, compliment, score,
 * achievement text, two button actions, animation, disabling buttons and an event raised before
 * the buttons show.
 */
using System;

namespace Valdalia.UI.Popup
{
    public interface IPostGamePopupView : IView
    {
        void SetActiveWinHeaderText();
        
        void SetActiveLoseByZoneHeaderText();
        
        void SetActiveLoseByPlayerHeaderText(string playerName);

        void SetPlace(int playerPlace, int maxPlace);

        void SetComplimentText(bool isWinner);

        void SetScore(int score);
        
        void SetAchievementText(bool isSeveralAchievements);

        void SetButtons(Action firstButtonAction, Action secondButtonAction);

        void StartAnimation();
        
        void DisableButtons();

        event Action OnButtonsWillShow;
    }
}
