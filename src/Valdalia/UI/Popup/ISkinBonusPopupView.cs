/*
 * Skin-bonus popup set up with BonusData, which it passes back on exit.
 */
using System;
using Valdalia.Skin;

namespace Valdalia.UI.Popup
{
    public interface ISkinBonusPopupView : IView
    {
        event Action<BonusData> OnExitButtonClicked;

        void Setup(BonusData bonusData);
    }
}
