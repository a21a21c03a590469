/*
 * Player piece that moves along a force direction and takes its settings from data.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IPlayerPieceBody : IPhysicalObject, IEatableObject, ICollisionObject
    {
        void Move(Vector2 forceDirection);
        
        void SetData(PlayerPieceBodyData data);
    }
}
