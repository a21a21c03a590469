/*
 * Holds a list of PerceptionPoint as a Behavior Designer shared variable; the implicit conversion
 * wraps the given list, not a copy, in a new instance.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedPerceptionPointList : SharedVariable<List<PerceptionPoint>>
    {
        public static implicit operator SharedPerceptionPointList(List<PerceptionPoint> value)
        {
            return new SharedPerceptionPointList { Value = value };
        }
    }
}
