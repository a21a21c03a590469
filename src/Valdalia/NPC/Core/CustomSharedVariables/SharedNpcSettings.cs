/*
 * Holds an NPCSettings object as a Behavior Designer shared variable; the implicit conversion
 * wraps a plain value in a new instance.
 */
using System;
using Valdalia.Settings;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedNpcSettings : SharedVariable<NPCSettings>
    {
        public static implicit operator SharedNpcSettings(NPCSettings value)
        {
            return new SharedNpcSettings { Value = value };
        }
    }
}
