/*
 * Holds a ChoosedDirectionType value as a Behavior Designer shared variable; assigning a plain
 * value implicitly builds a new wrapper holding it.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedChoosedDirectionType : SharedVariable<ChoosedDirectionType>
    {
        public static implicit operator SharedChoosedDirectionType(ChoosedDirectionType value)
        {
            return new SharedChoosedDirectionType { Value = value };
        }
    }
}
