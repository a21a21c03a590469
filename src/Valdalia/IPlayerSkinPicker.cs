/*
 * Picks and steps through skins, refreshes the unlocked ones, and raises events on a change or
 * when no skin is chosen.
 */
using System;

namespace Valdalia
{
    public interface IPlayerSkinPicker
    {
        void SetCurrentSkin();

        void SetCurrentSkin(int skinId);

        void ChooseNextSkin();

        void ChoosePreviousSkin();

        void UpdateUnlockedSkins();

        event Action<PlayerSkinSelectedEventArgs> OnSkinChanged;

        event Action OnNoneSkinChosen;
    }
}
