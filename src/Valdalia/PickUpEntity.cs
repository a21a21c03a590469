/*
 * Network behaviour for a pickup. On non-server peers, attaching adds the proximity animation, and
 * a tutorial pointer when one is wanted, then raises the static OnAttached event; detaching raises
 * OnDetached. On destroy, it unparents its first child and gives it a PickUpDestroyAnimation so
 * the visual can animate out after the entity is gone.
 */
using System;
using UnityEngine;
using Bolt;
using Valdalia.UI;
using Zenject;

namespace Valdalia
{
    public class PickUpEntity : EntityBehaviour<ISpawnableObjectState>
    {
        /// <summary>
        /// Static events shared by every instance; subscribers receive the specific instance as the
        /// argument.
        /// </summary>
        public static event Action<PickUpEntity> OnAttached;
        public static event Action<PickUpEntity> OnDetached;
        
        public override void Attached()
        {
            base.Attached();
            
            if (!BoltNetwork.IsServer)
            {
                if (UITutorialPointerManager.ShouldCreatePickUpPointer())
                {
                    gameObject.AddComponent<UIPickUpPointerObjectHelper>();
                }
                gameObject.AddComponent<PickUpAnimation>();

                OnAttached?.Invoke(this);
            }
        }

        public override void Detached()
        {
            base.Detached();

            if (!BoltNetwork.IsServer)
            {
                OnDetached?.Invoke(this);
            }
        }

        private void OnDestroy()
        {
            RemoveChildAndAddAnimation();
        }

        private void RemoveChildAndAddAnimation()
        {
            // Runs only on a client, while the network is running, and when there is at least one
            // child to detach.
            if (!BoltNetwork.IsServer && BoltNetwork.IsRunning && transform.childCount > 0)
            {
                Transform childTransfrom = transform.GetChild(0);
                // Unparenting keeps the child alive when this object is destroyed, so its own
                // destroy animation can finish.
                childTransfrom.parent = null;
                childTransfrom.gameObject.AddComponent<PickUpDestroyAnimation>();
            }
        }
    }
}
