/*
 * Asset that gathers curves, amplitudes and durations for pick-up animations: a pulse that scales
 * the pick-up, a shake, and a hide in transparency. Pulse and shake each have a curve, an
 * amplitude and a duration. The transparency hide has a curve and only fadeDurationTime, with no
 * amplitude. All values are exposed read-only for the code that animates pick-ups.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "PickUpAnimationSettings", menuName = "Settings/Objects/PickUp/PickUpAnimationSettings")]
    public class PickUpAnimationSettings : ScriptableObject {

        [SerializeField, Header("Pulse animation curve for scaling pickUp")]
        private AnimationCurve pulseAnimationCurve;
        [SerializeField, Header("Hide in transperency animation curve")]
        private AnimationCurve hideInTransperencyAnimationCurve;
        [SerializeField, Header("Shake animation curve")]
        private AnimationCurve shakeAnimationCurve;
        /// <summary>
        /// Numeric fields default to 0 and curves stay null until set in the inspector, so an unset
        /// value reaches consumers as zero or null.
        /// </summary>
        [SerializeField, Header("Pulse amplitude")]
        private float pulseAmplitude;
        [SerializeField, Header("Pulse duration time")]
        private float pulseDurationTime;
        [SerializeField, Header("Shake amplitude")]
        private float shakeAmplitude;
        [SerializeField, Header("Shake duration time")]
        private float shakeDurationTime;
        [SerializeField, Header("Fade duration time")]
        private float fadeDurationTime;

        public AnimationCurve PulseAnimationCurve => pulseAnimationCurve;
        public AnimationCurve HideInTransperencyAnimationCurve => hideInTransperencyAnimationCurve;
        public AnimationCurve ShakeAnimationCurve => shakeAnimationCurve;
        public float PulseAmplitude => pulseAmplitude;
        public float ShakeAmplitude => shakeAmplitude;
        public float ShakeDurationTime => shakeDurationTime;
        public float PulseDurationTime => pulseDurationTime;
        public float FadeDurationTime => fadeDurationTime;
    }
}
