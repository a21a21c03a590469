/*
 * Part of BRCameraLineDrawer holding its private end position.
 */
using UnityEngine;

namespace Valdalia
{
    public partial class BRCameraLineDrawer
    {
        private Vector3 endPosition;
    }
}
