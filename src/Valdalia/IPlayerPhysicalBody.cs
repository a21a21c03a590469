/*
 * Player physics contract: collision time and a per-tick call, a velocity delta with an add call,
 * the body collider and transform, a switchable physic type, and trigger enter, stay and exit
 * callbacks. Each callback receives the IPlayerBody and the other Collider2D, and all triggers can
 * be ignored or the collider switched on and off.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public interface IPlayerPhysicalBody : IPhysicalBody
    {
        float CollisionTime { get; }

        Vector2 DeltaVelocity { get; }

        Collider2D BodyCollider { get; }

        Transform BodyObjectTransform { get; }

        PlayerBodyPhysicType PlayerBodyPhysicType { get; }

        void CollisionTick(float deltaTime);

        void SetPhysicType(PlayerBodyPhysicType physicType);

        void SetTriggerEnterCallback(Action<IPlayerBody, Collider2D> callback);

        void SetTriggerExitCallback(Action<IPlayerBody, Collider2D> callback);

        void SetTriggersIgnore(bool isIgnore);
        
        void SetTriggerStayCallback(Action<IPlayerBody, Collider2D> callback);

        void AddVelocityDelta(Vector2 delta);

        void EnableBodyCollider();

        void DisableBodyCollider();
    }
}
