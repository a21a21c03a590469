/*
 * Top-players view that raises leaderboard paging, back and Google Play clicks. It shows a
 * leaderboard whose cells are cleared and added one at a time, each with place, name, score and a
 * local-cell flag, plus header and paging button texts and a loading circle it can turn off.
 */
using System;

public interface ITopPlayersScreenView : IScreenView
{
    event Action OnPreviousLeaderboardButtonClicked;

    event Action OnNextLeaderboardButtonClicked;

    event Action OnBackToMainMenuButtonClicked;

    event Action OnGooglePlayButtonClicked;

    void CleanLeaderboardCells();

    void AddLeaderboardCell(int playerPlace, string playerName, int playerScore, bool isLocalCell);

    void SetNextLeaderboardButtonText(string text);

    void SetPreviousLeaderboardButtonText(string text);

    void SetHeaderLeaderboardText(string text);

    void TurnOffLoadingCircle();

    void SetVisibleGooglePlayButton(bool isVisible);
}
