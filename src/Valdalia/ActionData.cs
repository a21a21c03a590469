/*
 * Abstract base for action assets; it adds nothing to AbilityData itself.
 */
using UnityEngine;

namespace Valdalia
{
    public abstract class ActionData : AbilityData
    {
    }
}
