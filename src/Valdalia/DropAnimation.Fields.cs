/*
 * Holds the position DropAnimation captures on enable and the position it builds from it each
 * frame.
 */
using UnityEngine;

namespace Valdalia
{
    public partial class DropAnimation
    {
        private Vector3 startPosition;
        private Vector3 newPosition;
    }
}
