/*
 * Holds a PerceptionData value as a Behavior Designer shared variable; the implicit conversion
 * wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedPerceptionData : SharedVariable<PerceptionData>
    {
        public static implicit operator SharedPerceptionData(PerceptionData value)
        {
            return new SharedPerceptionData {Value = value};
        }
    }
}
