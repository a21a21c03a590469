/*
 * Keeps at most one animated tutorial view alive under the main canvas. ShowTutorials takes the
 * prefab from the UI prefab container, instantiates it under the canvas's tutorial container,
 * subscribes to its exit button and opens it. The view closes either through CloseTutorials or
 * when the player presses exit. Both routes go through CloseCurrentTutorial, which unsubscribes,
 * closes the view, drops the reference and raises OnCurrentTutorialClosed. Every other public
 * method forwards to the view and does nothing while no view exists.
 */
using System;
using Zenject;

namespace Valdalia.UI
{
    public class AnimatingTutorialManager : IAnimatingTutorialManager
    {
        public event Action OnCurrentTutorialClosed;

        public bool IsTutorialShowed
        {
            // False when no view exists, and also when the view's component has been disabled
            // while the instance is still held.
            get { return IsCurrentTutorialExist() && currentTutorialView.enabled; }
        }

        private readonly MainCanvas mainCanvas;
        private readonly UIPrefabsDataContainer uiPrefabsDataContainer;

        private AnimatingTutorialView currentTutorialView;

        public AnimatingTutorialManager(UIPrefabsDataContainer uiPrefabsDataContainer, MainCanvas mainCanvas)
        {
            this.uiPrefabsDataContainer = uiPrefabsDataContainer;
            this.mainCanvas = mainCanvas;
        }

        public void ShowTutorials(bool isNeedExitButton = false)
        {
            // A second call while a view exists is ignored entirely, including the exit button
            // request; call ShowExitButton separately in that case.
            if (!IsCurrentTutorialExist())
            {
                OpenCurrentTutorial();

                if (isNeedExitButton)
                {
                    ShowExitButton();
                }
            }
        }

        public void ShowExitButton()
        {
            if (IsCurrentTutorialExist())
            {
                currentTutorialView.ShowExitButton();
            }
        }

        public void HideExitButton()
        {
            if (IsCurrentTutorialExist())
            {
                currentTutorialView.HideExitButton();
            }
        }

        public void CloseTutorials()
        {
            if (IsCurrentTutorialExist())
            {
                CloseCurrentTutorial();
            }
        }

        public void HideLoadingText()
        {
            if (IsCurrentTutorialExist())
            {
                currentTutorialView.HideLoadingText();
            }
        }

        private bool IsCurrentTutorialExist()
        {
            return currentTutorialView != null;
        }

        private void OpenCurrentTutorial()
        {
            AnimatingTutorialView animatingTutorialViewPrefab = uiPrefabsDataContainer.GetPrefab<AnimatingTutorialView>();
            currentTutorialView = UnityEngine.Object.Instantiate(animatingTutorialViewPrefab, mainCanvas.AnimatingTutorialContainerTransform);
            currentTutorialView.OnExitButtonPressed += CurrentTutorialView_OnExitButtonPressed;
            currentTutorialView.Open(null);
        }

        private void CloseCurrentTutorial()
        {
            currentTutorialView.OnExitButtonPressed -= CurrentTutorialView_OnExitButtonPressed;
            currentTutorialView.Close(null);
            // The reference is cleared before the event is raised, so close handlers already see
            // IsTutorialShowed as false and may call ShowTutorials to open a fresh instance.
            currentTutorialView = null;
            OnCurrentTutorialClosed?.Invoke();
        }

        private void CurrentTutorialView_OnExitButtonPressed()
        {
            CloseCurrentTutorial();
        }
    }
}
