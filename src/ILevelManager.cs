/*
 * Supplies a random level position for a given border offset.
 */
using UnityEngine;

public interface ILevelManager
{
    Vector2 GetRandomPosition(float borderOffset);
}
