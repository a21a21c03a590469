/*
 * Start-menu view that raises events for its buttons and for edits of the player name, the edited
 * text passed as a string. In return it shows the chosen skin's sprite and info, whose material
 * and sprite may be animated, the player name, and the visibility of the Google Play button and
 * the empty skin cell.
 */
using System;
using UnityEngine;

public interface IStartMenuScreenView : IScreenView
{
    event Action OnPlayButtonClick;

    event Action OnTopPlayersButtonClick;

    event Action OnPreviousSkinButtonClick;

    event Action OnNextSkinButtonClick;

    event Action<string> OnPlayerNameChange;

    event Action OnWikiButtonClicked;

    event Action OnGooglePlayButtonClicked;

    event Action OnSkinLibraryButtonClicked;

    event Action OnSettingsButtonClicked;

    event Action OnCellButtonClicked;

    event Action OnNoneCellButtonClicked;

    void SetSkinSprite(Material material, Sprite sprite, bool isNeedAnimation);

    void SetSkinInfo(string skinName, int itemCount, int effectsCount, Sprite startAbilitySprite, int bonusCount, bool isSpecialAbility, Color specialAbilityColor);

    void SetPlayerName(string name);

    void SetGooglePlayButtonVisible(bool isVisible);

    void SetActiveNoneSkinCell(bool isActive);
}
