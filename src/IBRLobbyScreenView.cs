/*
 * Lobby screen view that counts down, shows ready players and raises settings clicks.
 */
using System;

public interface IBRLobbyScreenView : IScreenView
{
    event Action OnSettingButtonClicked;

    void StartCountdown(int countdownTime);

    void SetPlayersReadyNumberText(int number);

    void EnableJoystick();
}
