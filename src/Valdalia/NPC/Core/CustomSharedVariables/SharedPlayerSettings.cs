/*
 * Holds a PlayerSettings object as a Behavior Designer shared variable; the implicit conversion
 * wraps a plain value in a new instance.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Valdalia.NPC.Core.CustomSharedVariables
{
    [Serializable]
    public class SharedPlayerSettings : SharedVariable<PlayerSettings>
    {
        public static implicit operator SharedPlayerSettings(PlayerSettings value)
        {
            return new SharedPlayerSettings { Value = value };
        }
    }
}
