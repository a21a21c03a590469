/*
 * Skin library screen that loads and selects skins by data index, refreshes data, and raises back,
 * play, ads and skin-selected events.
 */
using System;
using UnityEngine;

namespace Valdalia.UI
{
    public interface ISkinLibraryScreenView : IScreenView
    {
        void LoadSkins(int selectDataIndex);

        void SelectSkin(int selectDataIndex);

        void UpdateData();

        event Action OnBackButtonClicked;

        event Action OnPlayButtonClicked;

        event Action OnAdsButtonClicked;

        event Action<SkinData> OnSkinDataSelected;
    }
}
