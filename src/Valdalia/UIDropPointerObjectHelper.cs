/*
 * Raises a static event when a drop is destroyed while the local player is still touching it.
 */
using System;

namespace Valdalia
{
    public class UIDropPointerObjectHelper : UIPointerObjectHelperBase
    {
        public static event Action OnLocalPlayerPickedUpDrop;

        protected override void OnLocalPlayerPickUpedItemActions()
        {
            OnLocalPlayerPickedUpDrop?.Invoke();
        }
    }
}
