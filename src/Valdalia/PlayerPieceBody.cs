/*
 * A networked piece of a player body. It spawns with its collider disabled for half a second,
 * syncs its transform through the Bolt state once attached, moves by impulses and is removed over
 * the network when eaten. Type and MassValue read the data given by SetData, so SetData must run
 * before they are used.
 */
using Bolt;
using UnityEngine;
using System.Collections;

namespace Valdalia
{
    public class PlayerPieceBody : EntityBehaviour<IPlayerPieceBodyState>, IPlayerPieceBody
    {
        private const string Tag = "PlayerPieceBody";
        private CircleCollider2D collider2d;
        private PlayerPieceBodyData pieceBodyData;
        private Transform cachedTransform;

        public ObjectType Type => pieceBodyData.ObjectType;

        public float MassValue => pieceBodyData.MassValue;

        public IPhysicalBody PhysicalBody { get; private set; }
        public GameObject GameObject => gameObject;

        private void Awake()
        {
            cachedTransform = transform;
            PhysicalBody = GetComponent<IPhysicalBody>();
            collider2d = GetComponent<CircleCollider2D>();
            
            StartCoroutine(CollisionDelay());
        }

        public override void Attached()
        {
            state.SetTransforms(state.Transform, cachedTransform);
        }

        public void BeEaten()
        {
            if (entity.isAttached)
                BoltNetwork.Destroy(gameObject);
        }

        public void Move(Vector2 forceDirection)
        {
            PhysicalBody.AddForceImpulse(forceDirection);
        }

        public void SetData(PlayerPieceBodyData data)
        {
            pieceBodyData = data;
        }

        private IEnumerator CollisionDelay()
        {
            collider2d.enabled = false;
            // A real-time wait, so the delay ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(0.5f);
            collider2d.enabled = true;
        }
    }
}
