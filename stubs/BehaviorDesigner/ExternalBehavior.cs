// Stand-in for Behavior Designer (behaviour trees): ExternalBehavior, a tree asset (its root task and variables).
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Loaded through Resources from JSON: "rootTask" is a task object with "$type" per node ("children" for a
    /// Sequence or Selector, the task's serialized fields otherwise); "variables" lists shared variables, each with
    /// "$type", "name" and an optional "value".
    /// </summary>
    public class ExternalBehavior : ScriptableObject
    {
        [SerializeField] private Task rootTask;
        [SerializeField] private List<SharedVariable> variables = new List<SharedVariable>();

        internal Task RootTask => rootTask;

        internal List<SharedVariable> Variables => variables;
    }
}
