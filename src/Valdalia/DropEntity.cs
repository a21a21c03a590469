/*
 * Bolt entity behaviour for a drop. On attach, the particle object is shown only on non-server
 * peers, and those peers also get DropAnimation and, when the tutorial asks for it, a pointer
 * helper. Those peers alone raise the static OnAttached event, and Detached raises OnDetached
 * under the same condition, so subscribers see matching pairs.
 */
using System;
using Bolt;
using Valdalia.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Valdalia
{
    public class DropEntity : EntityBehaviour<IDropState>
    {
        public static event Action<DropEntity> OnAttached;
        public static event Action<DropEntity> OnDetached;

        [SerializeField]
        [Header("Components")]
        private GameObject particleSystemGO;


        public override void Attached()
        {
            base.Attached();

            // Server instances skip all visuals and never raise either static event.
            var isClient = !BoltNetwork.IsServer;

            if (particleSystemGO != null)
            {
                particleSystemGO.SetActive(isClient);
            }
            
            if (isClient)
            {
                if (UITutorialPointerManager.ShouldCreateDropPointer())
                {
                    gameObject.AddComponent<UIDropPointerObjectHelper>();
                }
                
                gameObject.AddComponent<DropAnimation>();
                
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
    }
}
