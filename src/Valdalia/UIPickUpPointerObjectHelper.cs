/*
 * Raises a static event when a pick-up is destroyed while the local player is still touching it.
 */
using System;

namespace Valdalia
{
    public class UIPickUpPointerObjectHelper : UIPointerObjectHelperBase
    {
        public static event Action OnLocalPlayerPickedUpPickUp;

        protected override void OnLocalPlayerPickUpedItemActions()
        {
            OnLocalPlayerPickedUpPickUp?.Invoke();
        }
    }
}
