/*
 * Holds an NpcPriorityLevelsSettings object as a Behavior Designer shared variable; assigning a
 * plain settings object implicitly wraps it in a new instance.
 */
using System;
using Valdalia.Settings;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedNpcPriorityLevelsSettings : SharedVariable<NpcPriorityLevelsSettings>
    {
        public static implicit operator SharedNpcPriorityLevelsSettings(NpcPriorityLevelsSettings value)
        {
            return new SharedNpcPriorityLevelsSettings { Value = value };
        }
    }
}
