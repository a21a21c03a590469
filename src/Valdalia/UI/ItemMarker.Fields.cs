/*
 * Holds ItemMarker's private zonePosition, a Vector3, in this part of the partial class.
 */
using UnityEngine;

namespace Valdalia.UI
{
    public partial class ItemMarker
    {
        private Vector3 zonePosition;
    }
}
