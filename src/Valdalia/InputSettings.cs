/*
 * Asset holding the joystick input threshold: the stick shift, 0.9 by default, beyond which the
 * tooltip says input speed equals one.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "InputSettings", menuName = "Settings/Input/InputSettings")]
    public class InputSettings : ScriptableObject {
        [Header("Joystick settings")]
        [SerializeField, Tooltip("Joystick shift percentage, after which the speed is equal to one")]
        private float joystickForceInputDelta = 0.9f;

        public float JoystickForceInputDelta => joystickForceInputDelta;
    }
}
