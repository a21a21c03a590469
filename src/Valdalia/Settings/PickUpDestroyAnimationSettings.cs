/*
 * Inspector asset for a pick-up destroy animation. It holds a duration (default 1), a scale end
 * value (default 2.5), a fade end value (default 0) and a DOTween Ease.
 */
using DG.Tweening;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "PickUpDestroyAnimationSettings", menuName = "Settings/UI/PickUpDestroyAnimationSettings")]
    public class PickUpDestroyAnimationSettings : ScriptableObject
    {
        [SerializeField] 
        private float animationOutTime = 1f;
        [SerializeField]
        private float animationScaleOutEndValue = 2.5f;
        /// <summary>
        /// With no initializer, the Ease starts as the enum's default value until it is set on the
        /// asset.
        /// </summary>
        [SerializeField]
        private Ease animationOutEase;
        [SerializeField]
        private float animationFadeOutEndValue;

        public float AnimationOutTime => animationOutTime;
        public Ease AnimationOutEase => animationOutEase;
        public float AnimationScaleOutEndValue => animationScaleOutEndValue;
        public float AnimationFadeOutEndValue => animationFadeOutEndValue;
    }
}
