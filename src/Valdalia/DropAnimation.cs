/*
 * Makes a drop bob up and down. OnEnable stores the starting position, and each Update offsets it
 * on Y by the settings curve, looped over the time of the curve's last key.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public partial class DropAnimation : MonoBehaviour
    {
        private DropAnimationSettings dropSettings;

        private float lifeTime;

        private Transform CachedTransform { get; set; }


        [Inject]
        public void Construct(DropAnimationSettings dropSettings)
        {
            this.dropSettings = dropSettings;
        }

        private void Awake()
        {
            gameObject.AddComponent<PrefabInjector>();

            CachedTransform = transform;
        }

        private void OnEnable()
        {
            startPosition = CachedTransform.position;
        }

        private void Update()
        {
            lifeTime += Time.deltaTime;

            newPosition = Vector3.zero;

            if (dropSettings.IsNeedYPositionAnimation)
            {
                var curve = dropSettings.YPositionAnimationCurve;

                if (curve != null && curve.length > 0)
                {
                    // The last key's time is the loop length. Example: with the last key at 2 s
                    // and lifeTime at 5.3 s, the curve is evaluated at 1.3 s.
                    var animationLength = curve.keys.LastItem().time;
                    var evalTime = lifeTime % animationLength;
                    var yPosition = curve.Evaluate(evalTime);

                    newPosition.y += yPosition;
                }
            }

            // The offset is rebuilt from zero and added to startPosition each frame, so it never
            // accumulates.
            newPosition += startPosition;
            CachedTransform.position = newPosition;
        }
    }
}
