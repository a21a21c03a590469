/*
 * Holds a PlayerInventoryServer reference as a Behavior Designer shared variable; the implicit
 * conversion wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedPlayerInventoryServer : SharedVariable<PlayerInventoryServer>
    {
        public static implicit operator SharedPlayerInventoryServer(PlayerInventoryServer value)
        {
            return new SharedPlayerInventoryServer { Value = value };
        }
    }
}
