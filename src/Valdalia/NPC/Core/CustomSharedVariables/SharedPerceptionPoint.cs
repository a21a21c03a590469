/*
 * Holds a single PerceptionPoint as a Behavior Designer shared variable; the implicit conversion
 * wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedPerceptionPoint : SharedVariable<PerceptionPoint>
    {
        public static implicit operator SharedPerceptionPoint(PerceptionPoint value)
        {
            return new SharedPerceptionPoint { Value = value };
        }
    }
}
