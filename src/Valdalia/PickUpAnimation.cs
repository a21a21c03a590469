/*
 * Drives a pickup's proximity animation on the client. While no player body overlaps the trigger,
 * a looping scale pulse plays. When the first body enters, the pulse pauses and a one-shot
 * sequence runs: it fades every child sprite, plays a sound, then shakes the rotation. When the
 * last body leaves, the sequence pauses, which rewinds it; the pulse resumes, and alpha, rotation
 * and scale are restored. Awake caches the sprites and the default transform, and Start builds the
 * tweens from the injected settings.
 */
using System.Collections.Generic;
using DG.Tweening;
using Zenject;
using UnityEngine;


namespace Valdalia
{
    public partial class PickUpAnimation : MonoBehaviour
    {
        private PickUpAnimationSettings pickUpAnimationSettings;
        private Tweener pulseTweener;
        private Tweener shakeTweener;
        private Sequence sequence;
        private SpriteRenderer[] spriteRenderers;
        /// <summary>
        /// Counts the IPlayerBody colliders currently inside the trigger; only the change between 0
        /// and 1 switches animations.
        /// </summary>
        private int bodiesCount;
        private List<Tweener> fadeTweeners = new List<Tweener>();

        [Inject] public void Construct(PickUpAnimationSettings pickUpAnimationSettings)
        {
            this.pickUpAnimationSettings = pickUpAnimationSettings;
        }
        
        private void Awake()
        {
            gameObject.AddComponent<PrefabInjector>();
            // Captured before any tween changes the transform, and restored by SetToDefaultAll.
            defaultScale = transform.localScale;
            defaultRotation = transform.rotation;
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }
        
        private void Start()
        {
            SetUpTweeners();
        }
        
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!collision.GetComponent<IPlayerBody>().IsNull())
            {
                if (bodiesCount == 0)
                {
                    PausePulseAnimation();
                }
                bodiesCount++;
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            // The check for a count above zero keeps the counter from going negative if an exit
            // arrives with no matching enter.
            if (!collision.gameObject.GetComponent<IPlayerBody>().IsNull() && bodiesCount > 0)
            {
                bodiesCount--;
                if (bodiesCount == 0)
                {
                    PlayPulseAnimation();
                    // Pausing the pulse leaves the scale wherever the tween had reached, so the
                    // transform and alpha are reset explicitly.
                    SetToDefaultAll();
                }
            }
        }
        
        private void SetToDefaultAll()
        {
            SetAlphaToDefaultValue();
            SetRotationToDefaultValue();
            SetScaleToDefaultValue();
        }
        
        private void PausePulseAnimation()
        {
            pulseTweener.Pause();
            sequence.Play();
        }
        
        private void PlayPulseAnimation()
        {
            sequence.Pause();
            pulseTweener.Play();
        }

        private void SetSpriteRendererAlpha(SpriteRenderer spriteRenderer, float alpha)
        {
            Color newColor = spriteRenderer.color;
            newColor.a = alpha;
            spriteRenderer.color = newColor;
        }
        
        private void SetAlphaToDefaultValue()
        {
            for (var i = 0; i < spriteRenderers.Length; i++)
            {
                SetSpriteRendererAlpha(spriteRenderers[i],1f);
            }
        }

        private void SetScaleToDefaultValue()
        {
            transform.localScale = defaultScale;
        }

        private void SetRotationToDefaultValue()
        {
            transform.rotation = defaultRotation;
        }

        private void SetUpTweeners()
        {
            // SetLoops(-1) repeats the pulse forever; because this tweener is never paused at
            // creation, it starts playing immediately.
            pulseTweener = transform.DOScale(pickUpAnimationSettings.PulseAmplitude, pickUpAnimationSettings.PulseDurationTime)
                .SetEase(pickUpAnimationSettings.PulseAnimationCurve)
                .SetLoops(-1);
            
            // Rotates only around z, by ShakeAmplitude degrees.
            Vector3 shakeVector = new Vector3(0f, 0f, pickUpAnimationSettings.ShakeAmplitude);
            shakeTweener = transform.DORotate(shakeVector, pickUpAnimationSettings.ShakeDurationTime)
                .SetEase(pickUpAnimationSettings.ShakeAnimationCurve);

            for (var i = 0; i < spriteRenderers.Length; i++)
            {
                fadeTweeners.Add(spriteRenderers[i].DOFade(0f, pickUpAnimationSettings.FadeDurationTime).SetEase(pickUpAnimationSettings.HideInTransperencyAnimationCurve));
            }

            // The fades are joined so they run in parallel at the start of the sequence; the sound
            // callback follows them, then the shake.
            sequence = DOTween.Sequence();
            for (var i = 0; i < fadeTweeners.Count; i++)
            {
                sequence.Join(fadeTweeners[i]);
            }
            sequence.AppendCallback(() => SoundManager.Instance.Play(SoundType.UI.BusySlot));
            sequence.Append(shakeTweener);
            // Both handlers jump back to time 0 without playing, which restores full alpha and the
            // start rotation for the next Play.
            sequence.OnPause(() => sequence.Goto(0f, false));
            sequence.OnComplete(() => sequence.Goto(0f, false));
            // Created paused so that it runs only once a body enters.
            sequence.Pause();
        }
    }
}
