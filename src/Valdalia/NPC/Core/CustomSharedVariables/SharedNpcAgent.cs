/*
 * Holds an NpcAgent reference as a Behavior Designer shared variable, with an implicit conversion
 * that wraps a plain value.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedNpcAgent : SharedVariable<NpcAgent>
    {
        public static implicit operator SharedNpcAgent(NpcAgent value)
        {
            return new SharedNpcAgent { Value = value };
        }
    }
}
