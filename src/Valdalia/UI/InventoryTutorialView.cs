/*
 * Shows a one-time tutorial pointer for the inventory cell, made of a text and an arrow in
 * separate canvas groups. The view hides itself on Awake and subscribes to the tutorial manager
 * only if the active-effects tutorial should be created. On the first inventory effect it shows
 * the configured text, unsubscribes, and starts two timers with their own durations. Each timer
 * fades one canvas group, and a shared counter deactivates the object once both fades have
 * finished, whichever order they end in.
 */
using Valdalia.Settings;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Valdalia.UI
{
    public class InventoryTutorialView : MonoBehaviour
    {
        [Header("UI Components")]
        [SerializeField]
        private CanvasGroup textCanvasGroup;
        [SerializeField]
        private CanvasGroup arrowCanvasGroup;
        [SerializeField]
        private Text textLabel;

        private UITutorialPointersSettings uiTutorialPointersSettings;
        /// <summary>
        /// Finished fades so far; it reaches 2 when both text and arrow are gone, and it is never
        /// reset because the view shows only once.
        /// </summary>
        private int numberOfFadedElements;

        [Inject]
        private void Constructor(UITutorialPointersSettings uiPointersSettings)
        {
            uiTutorialPointersSettings = uiPointersSettings;
        }

        private void Awake()
        {
            gameObject.SetActive(false);

            if (UITutorialPointerManager.ShouldCreateActiveEffectsTutorial())
            {
                UITutorialPointerManager.Instance.OnInventoryEffectAdded += OnInventoryEffectAdded;
            }
        }

        private void OnDestroy()
        {
            if (UITutorialPointerManager.Instance != null)
            {
                UITutorialPointerManager.Instance.OnInventoryEffectAdded -= OnInventoryEffectAdded;
            }
        }

        private void FadeOutCanvasGroup(CanvasGroup canvasGroup, System.Action completeCallback)
        {
            // The callback is invoked with ?. so a null completeCallback only ends the tween.
            canvasGroup.DOFade(0, uiTutorialPointersSettings.InventoryCellPointerFadeOutDuration)
                       .OnComplete(() => completeCallback?.Invoke());
        }

        private void FadeOutText()
        {
            FadeOutCanvasGroup(textCanvasGroup, IncrementNumberOfFadedElements);
        }

        private void FadeOutArrowImage()
        {
            FadeOutCanvasGroup(arrowCanvasGroup, IncrementNumberOfFadedElements);
        }

        private void IncrementNumberOfFadedElements()
        {
            numberOfFadedElements++;
            // Compares with exactly 2, the number of canvas groups faded.
            if (numberOfFadedElements == 2)
            {
                gameObject.SetActive(false);
            }
        }


        private void OnInventoryEffectAdded()
        {
            textLabel.text = uiTutorialPointersSettings.InventoryCellText;
            gameObject.SetActive(true);
            // One-shot: unsubscribing here keeps later inventory effects from showing the pointer
            // again.
            UITutorialPointerManager.Instance.OnInventoryEffectAdded -= OnInventoryEffectAdded;

            // Separate durations let the text and the arrow disappear at different times.
            this.StartTimer(uiTutorialPointersSettings.InventoryCellPointerTextDuration, FadeOutText);
            this.StartTimer(uiTutorialPointersSettings.InventoryCellPointerArrowDuration, FadeOutArrowImage);
        }
    }
}
