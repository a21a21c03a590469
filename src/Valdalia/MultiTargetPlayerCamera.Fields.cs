/*
 * Adds one private cached Vector3 field to the partial camera class.
 */
using UnityEngine;

namespace Valdalia
{
    public partial class MultiTargetPlayerCamera
    {
        private Vector3 cachedStartPosition;
    }
}
