/*
 * Lets a BRZoneManagerServer reference be held in a Behavior Designer shared variable; assigning a
 * plain value implicitly wraps it in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedBRZoneManagerServer : SharedVariable<BRZoneManagerServer>
    {
        public static implicit operator SharedBRZoneManagerServer(BRZoneManagerServer value)
        {
            return new SharedBRZoneManagerServer { Value = value };
        }
    }
}
