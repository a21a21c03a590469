using UnityEngine;

namespace Valdalia
{
    public interface IBulletBody : IBody, IEatableObject
    {
        /// <summary>
        /// The start velocity is set first, then the force is added as an impulse.
        /// </summary>
        void Move(Vector2 startVelocity, Vector2 force);
    }
}
