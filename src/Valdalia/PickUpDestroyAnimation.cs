/*
 * Plays a one-shot exit animation on its object and then destroys it. The scale-out and the fade
 * of every child sprite share one duration and one ease, and they are joined so they run together.
 * The settings come from Construct and are read when Start builds the sequence.
 */
using Valdalia.Settings;
using DG.Tweening;
using Zenject;
using UnityEngine;


namespace Valdalia
{
    public class PickUpDestroyAnimation : MonoBehaviour
    {
        private PickUpDestroyAnimationSettings pickUpDestroyAnimationSettings;

        [Inject] public void Construct(PickUpDestroyAnimationSettings pickUpDestroyAnimationSettings)
        {
            this.pickUpDestroyAnimationSettings = pickUpDestroyAnimationSettings;
        }

        private void Awake()
        {
            gameObject.AddComponent<PrefabInjector>();
        }

        private void Start()
        {
            StartAnimation();
        }

        private void StartAnimation()
        {
            // The sequence starts on its own; the only handle kept on it is the completion
            // callback.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(
                transform.DOScale(pickUpDestroyAnimationSettings.AnimationScaleOutEndValue, pickUpDestroyAnimationSettings.AnimationOutTime)
                    .SetEase(pickUpDestroyAnimationSettings.AnimationOutEase));
            var spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            if (spriteRenderers != null)
            {
                foreach (var spriteRenderer in spriteRenderers)
                {
                    // Join runs each fade alongside the scale tween rather than after it.
                    sequence.Join(spriteRenderer
                        .DOFade(pickUpDestroyAnimationSettings.AnimationFadeOutEndValue, pickUpDestroyAnimationSettings.AnimationOutTime)
                        .SetEase(pickUpDestroyAnimationSettings.AnimationOutEase));
                }
            }

            // The object is destroyed only after the scale-out and all fades finish.
            sequence.OnComplete(() => { Destroy(gameObject); });
        }
    }
}
