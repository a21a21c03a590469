/*
 * Partial of the pick-up animation that holds a default scale and rotation.
 */
using UnityEngine;

namespace Valdalia
{
    public partial class PickUpAnimation
    {
        private Vector3 defaultScale;
        private Quaternion defaultRotation;
    }
}
