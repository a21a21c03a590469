/*
 * Gives a player object a trigger box that stands for the area the player can see, and forwards
 * trigger enter and exit events to registered callbacks. ManagerAOI sets the box's size and
 * centre. The callbacks decide which network objects become visible. Awake builds the collider and
 * physics body, so the component is usable as soon as it exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class PlayerAOI : MonoBehaviour
    {
        private ValdaliaPlayer player;
        private BoxCollider2D boxCollider;

        /// <summary>
        /// These delegates receive the owning player along with the collider that entered or left.
        /// </summary>
        private Action<ValdaliaPlayer, Collider2D> OnTriggerEnterCallback;
        private Action<ValdaliaPlayer, Collider2D> OnTriggerExitCallback;

        public ValdaliaPlayer ValdaliaPlayer => player;

        public BoxCollider2D BoxCollider => boxCollider;
        /// <summary>
        /// The area is built from the player's bodies, which are read live from its body container.
        /// </summary>
        public IList<IPlayerBody> Points => player.PlayerBodyContainer.Bodies;

        public PlayerBodyBoundsCalculator PlayerBodyBoundsCalculator => player.PlayerBodyBoundsCalculator;

        public float TargetZoom { get; set; }

        private void Awake()
        {
            Initialization();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            OnTriggerEnterCallback?.Invoke(player, other);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            OnTriggerExitCallback?.Invoke(player, other);
        }

        /// <summary>
        /// Handlers are combined with +=, so each call adds to the existing handlers rather than
        /// replacing them.
        /// </summary>
        public void AddCallbacks(Action<ValdaliaPlayer, Collider2D> onTriggerEnterCallback,
                                 Action<ValdaliaPlayer, Collider2D> onTriggerExitCallback)
        {
            OnTriggerEnterCallback += onTriggerEnterCallback;
            OnTriggerExitCallback += onTriggerExitCallback;
        }

        /// <summary>
        /// The offset is relative to the player's transform, so the position should be in the
        /// player's local space.
        /// </summary>
        public void UpdateArea(Vector2 position, Vector2 size)
        {
            boxCollider.size = size;
            boxCollider.offset = position;
        }

        public void RestartAOICollider()
        {
            StartCoroutine(RestartCollider());
        }

        /// <summary>
        /// 2D trigger messages need a Rigidbody2D on one of the objects. A kinematic body supplies
        /// one without letting physics move the player.
        /// </summary>
        private void Initialization()
        {
            player = GetComponent<ValdaliaPlayer>();
            boxCollider = gameObject.AddComponent<BoxCollider2D>();
            boxCollider.isTrigger = true;

            Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D>();
            rigidbody.isKinematic = true;

            gameObject.layer = LayersConstants.PlayerAOILayer;
        }

        /// <summary>
        /// Disabling the trigger for one frame and enabling it again makes Unity send exit and
        /// enter again for the colliders it overlaps. That re-runs the visibility callbacks, for
        /// example after a reconnection.
        /// </summary>
        private IEnumerator RestartCollider()
        {
            boxCollider.enabled = false;
            yield return null;
            boxCollider.enabled = true;
        }
    }
}
