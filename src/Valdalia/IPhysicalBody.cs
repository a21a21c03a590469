/*
 * Wraps a 2D physics body: velocity and mass can be read and set, drag can be set, and forces are
 * applied continuously or as impulses.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IPhysicalBody
    {
        Vector2 Velocity { get; }

        float Mass { get; }

        void SetVelocity(Vector2 velocity);

        void SetMass(float mass);

        void SetDrag(float drag);

        void AddForce(Vector2 force);

        void AddForceImpulse(Vector2 forceImpulse);
    }
}
