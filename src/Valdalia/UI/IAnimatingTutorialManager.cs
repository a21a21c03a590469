/*
 * Tutorial manager: it shows tutorials, with the exit button off by default, toggles that button,
 * closes tutorials, hides loading text and signals each close.
 */
using System;
using UnityEngine;

namespace Valdalia.UI
{
    public interface IAnimatingTutorialManager
    {
        bool IsTutorialShowed { get; }
        void ShowTutorials(bool isNeedExitButton = false);
        void ShowExitButton();
        void HideExitButton();
        void CloseTutorials();
        void HideLoadingText();
        
        event Action OnCurrentTutorialClosed;
    }
}
