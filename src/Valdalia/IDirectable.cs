/*
 * Object that exposes its direction velocity as a 2D vector.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IDirectable
    {
        Vector2 DirectionVelocity { get; }
    }
}
