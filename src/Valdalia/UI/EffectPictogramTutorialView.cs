/*
 * Shows a one-time tutorial pointer for the effect pictogram cell. The view hides itself on Awake
 * and subscribes to the tutorial manager only if the passive-effects tutorial should be created.
 * When the first passive effect is added it shows the configured text, unsubscribes, and after the
 * configured duration fades its canvas group to zero and deactivates.
 */
using Valdalia.Settings;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Valdalia.UI
{
    public class EffectPictogramTutorialView : MonoBehaviour
    {
        [Header("UI Components")]
        [SerializeField]
        private CanvasGroup mainCanvasGroup;
        [SerializeField]
        private Text textLabel;

        private UITutorialPointersSettings uiPointersSettings;

        [Inject]
        private void Constructor(UITutorialPointersSettings uiPointersSettings)
        {
            this.uiPointersSettings = uiPointersSettings;
        }

        private void Awake()
        {
            // Starts hidden; it becomes visible only through OnPassiveEffectAdded.
            gameObject.SetActive(false);

            if (UITutorialPointerManager.ShouldCreatePassiveEffectsTutorial())
            {
                UITutorialPointerManager.Instance.OnPassiveEffectAdded += OnPassiveEffectAdded;
            }
        }

        private void OnDestroy()
        {
            // The manager may already be gone during shutdown, hence the null check before
            // unsubscribing.
            if (UITutorialPointerManager.Instance != null)
            {
                UITutorialPointerManager.Instance.OnPassiveEffectAdded -= OnPassiveEffectAdded;
            }
        }

        private void FadeOutCanvas()
        {
            // Alpha is tweened to 0 over the fade-out time, and the object is deactivated only
            // when the tween completes.
            mainCanvasGroup.DOFade(0, uiPointersSettings.EffectPictogramCellPointerFadeOutTime)
                   .OnComplete(() =>
                   {
                       gameObject.SetActive(false);
                   });
        }

        private void OnPassiveEffectAdded()
        {
            textLabel.text = uiPointersSettings.EffectPictogramCellText;
            gameObject.SetActive(true);
            // Unsubscribing at once makes the pointer one-shot; later passive effects do not show
            // it again.
            UITutorialPointerManager.Instance.OnPassiveEffectAdded -= OnPassiveEffectAdded;

            this.StartTimer(uiPointersSettings.EffectPictogramCellPointerDuration, FadeOutCanvas);
        }
    }
}
