/*
 * Plays a body's death: on Start it scales the transform with DOTween using the time, ease and end
 * factor from PlayerSettings.Body. When the tween finishes, it spawns the death particle effect
 * tinted with the skin's shell colour at the body's position and scale, then destroys its own
 * GameObject. Setup has to be called before Start runs. If the settings or the skin are missing,
 * the object is destroyed at once with no animation.
 */
using DG.Tweening;
using UnityEngine;
using Valdalia.Utility;

namespace Valdalia
{
    public class PlayerBodyDeathAnimation : MonoBehaviour
    {
        /// <summary>
        /// This is the shader colour property read from the skin material to tint the particles.
        /// </summary>
        private const string BodySkinMaterialShellColorPropertyName = "_ShellColor";

        private PlayerSettings.Body playerBodySettings;
        private BodySkin bodySkin;

        private Transform cachedTransform;

        private void Awake()
        {
            cachedTransform = transform;
        }

        private void Start()
        {
            StartAnimation();
        }

        public void Setup(PlayerSettings playerSettings, BodySkin bodySkin)
        {
            playerBodySettings = playerSettings.body;
            this.bodySkin = bodySkin;
        }

        void StartAnimation()
        {
            if (playerBodySettings != null && bodySkin != null)
            {
                StartTweening();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void CreateDeathVfx()
        {
            var color = bodySkin.BodySkinMaterial.GetColor(BodySkinMaterialShellColorPropertyName);
            // Alpha is forced to 1, so the particles are opaque even when the shell colour is
            // transparent.
            color.a = 1f;

            var effect = Instantiate(playerBodySettings.DeathAnimationParticle);
            var effectTransform = effect.transform;
            effectTransform.position = cachedTransform.position;
            // The effect copies the scale after the tween has grown it.
            effectTransform.localScale = cachedTransform.localScale;
            // The spawned effect is not parented or tracked here and is given a VfxAutoDestroyer
            // component.
            effect.gameObject.AddComponent<VfxAutoDestroyer>();
            var effectMain = effect.main;
            // ParticleSystem.main is a struct that wraps the live system, so setting startColor on
            // the copy still changes the effect.
            effectMain.startColor = color;
        }

        private void StartTweening()
        {
            // The end factor multiplies every axis. For example, 1.3 applied to (2, 2, 1) gives
            // (2.6, 2.6, 1.3).
            var scale = playerBodySettings.DeathAnimationScaleInEndValue * cachedTransform.localScale;

            cachedTransform.DOScale(scale, playerBodySettings.DeathAnimationTime)
                           .SetEase(playerBodySettings.DeathAnimationEase)
                           .OnComplete(() =>
                                       {
                                           // The effect is created before Destroy, while the
                                           // transform and the skin material are still readable.
                                           CreateDeathVfx();
                                           Destroy(gameObject);
                                       });
        }
    }
}
