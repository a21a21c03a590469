/*
 * Sends a split-button network event for the local player, ignoring presses that come closer
 * together than the UI click delay.
 */
using Bolt;

namespace Valdalia
{
    public class ButtonHandlerClient : IButtonHandlerClient
    {
        private readonly UISettings uiSettings;
        private readonly ValdaliaPlayer localPlayer;

        private float splitButtonClickedTime = 0;

        public ButtonHandlerClient(ValdaliaPlayer localPlayer, UISettings uiSettings)
        {
            this.localPlayer = localPlayer;
            this.uiSettings = uiSettings;
        }

        public void SaySplitButtonPressed()
        {
            if (IsCorrectTimeToPressButton(ref splitButtonClickedTime))
            {
                var evnt = OnClientPressedSplitButton.Create();
                evnt.PlayerId = localPlayer.UserData.Id;
                evnt.Send();
            }
        }

        /// <summary>
        /// Takes the timestamp by ref so each button can keep its own field. Example: with a delay
        /// of 0.5, a press accepted at 10.0 stores 10.5, and a press at 10.3 then returns false.
        /// </summary>
        private bool IsCorrectTimeToPressButton(ref float buttonClickTime)
        {
            var time = UnityEngine.Time.time;
            if (time < buttonClickTime)
            {
                return false;
            }

            buttonClickTime = time + uiSettings.ButtonClickDelay;
            return true;
        }
    }
}
