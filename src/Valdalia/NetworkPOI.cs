/*
 * Sits on a networked object and decides, per client connection, whether Bolt keeps that entity in
 * scope. PlayerPOISwitcher calls SetVisible when a player's interest area enters or leaves this
 * object's collider. Idle objects are paused for a connection instead of being removed from its
 * scope.
 */
using UnityEngine;

namespace Valdalia
{
    public class NetworkPOI : MonoBehaviour, INetworkPOI
    {
        private bool isIdle;

        private BoltEntity entity;

        /// <summary>
        /// The BoltEntity may be on this object or on a parent, so the child-collider case is
        /// covered too.
        /// </summary>
        private void Awake()
        {
            entity = GetComponent<BoltEntity>();
            if (entity == null)
            {
                entity = GetComponentInParent<BoltEntity>();
            }
        }

        public void SetActiveIdle(bool isActive)
        {
            isIdle = isActive;
        }

        public void SetVisibleSize(Vector2 size)
        {
            GetComponent<BoxCollider2D>().size = size;
        }

        /// <summary>
        /// A null connection, a detached entity, or the connection that controls the entity leaves
        /// scope unchanged. A controller keeps its own entity. For an idle object that leaves view,
        /// the scope stays on and Idle(connection, true) pauses updates. Entering view sets scope
        /// and then un-idles it.
        /// </summary>
        public void SetVisible(bool isVisible, BoltConnection connection)
        {
            if (connection == null)
            {
                return;
            }

            if (!entity.isAttached || entity.IsController(connection))
            {
                return;
            }

            if (isVisible)
            {
                entity.SetScope(connection, true);
            }
            else if (!isIdle)
            {
                entity.SetScope(connection, false);
            }

            if (isIdle)
            {
                entity.Idle(connection, !isVisible);
            }
        }
    }
}
