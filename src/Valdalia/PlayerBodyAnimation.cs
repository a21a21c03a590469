/*
 * Rocks the body around the z axis while the mass-equality animation is on. Each frame adds
 * deltaTime to a timer, evaluates the settings curve at that time and sets the rotation to the
 * default angles plus the curve value on z. Turning the animation off clears the timer and snaps
 * back to the rotation captured in Awake. Settings arrive through the Zenject Construct method.
 */
using UnityEngine;

using Zenject;


namespace Valdalia
{
    public class PlayerBodyAnimation : MonoBehaviour
    {
        private Settings.PlayerBodyAnimationSettings playerBodyAnimationSettings;

        private Transform cachedTransform;
        private Quaternion defaultRotation;
        private Vector3 defaultEulerRotation;
        
        private bool isMassEqualityAnimationActive;
        private float massEqualityAnimationTime;
        private Vector3 dynamicMassEqualityRotation;
        
        [Inject]
        public void Construct(Settings.PlayerBodyAnimationSettings playerBodyAnimationSettings)
        {
            this.playerBodyAnimationSettings = playerBodyAnimationSettings;
        }

        private void Awake()
        {
            gameObject.AddComponent<PrefabInjector>();
            cachedTransform = transform;
            // The world rotation at wake is the base for both the animation and the reset.
            defaultRotation = cachedTransform.rotation;
            defaultEulerRotation = defaultRotation.eulerAngles;
            dynamicMassEqualityRotation = Vector3.zero;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            TickMassEqualityAnimation(deltaTime);
        }
        
        public void SetActiveMassEqualityAnimation(bool isActive)
        {
            isMassEqualityAnimationActive = isActive;
            if (!isActive)
            {
                // Clearing the timer makes the next activation start the curve from its beginning.
                massEqualityAnimationTime = 0;
                cachedTransform.rotation = defaultRotation;
            }
        }

        private void TickMassEqualityAnimation(float deltaTime)
        {
            if (isMassEqualityAnimationActive)
            {
                massEqualityAnimationTime += deltaTime;
                float zStep = playerBodyAnimationSettings.MassEqualityAnimationCurve.Evaluate(massEqualityAnimationTime);
                // The rotation is rebuilt from the default each frame rather than accumulated, so
                // the curve value is an absolute offset. Example: default z of 10 and a curve
                // value of 5 gives z = 15.
                dynamicMassEqualityRotation = defaultEulerRotation;
                dynamicMassEqualityRotation.z += zStep;
                cachedTransform.rotation = Quaternion.Euler(dynamicMassEqualityRotation);
            }
        }
    }
}
