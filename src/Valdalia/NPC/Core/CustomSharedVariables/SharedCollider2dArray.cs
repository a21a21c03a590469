/*
 * Holds a Collider2D array as a Behavior Designer shared variable; the implicit conversion wraps
 * the given array in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedCollider2dArray : SharedVariable<Collider2D[]>
    {
        public static implicit operator SharedCollider2dArray(Collider2D[] value)
        {
            return new SharedCollider2dArray { Value = value };
        }
    }
}
