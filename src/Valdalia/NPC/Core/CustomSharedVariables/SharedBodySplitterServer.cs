/*
 * Holds a BodySplitterServer reference as a Behavior Designer shared variable; the implicit
 * conversion wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedBodySplitterServer : SharedVariable<BodySplitterServer>
    {
        public static implicit operator SharedBodySplitterServer(BodySplitterServer value)
        {
            return new SharedBodySplitterServer { Value = value };
        }
    }
}
