/*
 * Holds an NpcContainer reference as a Behavior Designer shared variable, with an implicit
 * conversion that wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedNpcContainer : SharedVariable<NpcContainer>
    {
        public static implicit operator SharedNpcContainer(NpcContainer value)
        {
            return new SharedNpcContainer { Value = value };
        }
    }
}
