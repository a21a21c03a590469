/*
 * A serializable pair of a food prefab id and its position inside a quad.
 */
using System;
using UnityEngine;

[Serializable]
public class FoodUnitSpawnData
{
    public Vector2 Position;
    public int Id;
}
