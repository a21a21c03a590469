// Stand-in for Behavior Designer (behaviour trees): BehaviorTree, the component that runs a tree asset.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Runs its own copy of the asset's tree and variables, ticking it from Update every
    /// BehaviorManager.instance.UpdateIntervalSeconds; OnAwake reaches the tasks before their first tick.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        private readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();
        private Task root;
        private bool isAwake;
        private float nextTickTime;

        public ExternalBehavior ExternalBehavior
        {
            set
            {
                variables.Clear();
                foreach (var variable in value.Variables)
                {
                    variables[variable.Name] = variable.Clone();
                }

                root = value.RootTask.Instantiate(this);
                isAwake = false;
            }
        }

        public void SetVariableValue(string name, object value)
        {
            if (variables.TryGetValue(name, out var variable))
            {
                variable.SetValue(value);
            }
            else
            {
                Debug.LogError($"BehaviorTree on {gameObject.name}: the tree has no variable named {name}");
            }
        }

        internal void Bind(Task task)
        {
            for (var type = task.GetType(); type != typeof(Task); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(SharedVariable).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(task, Resolve((SharedVariable)field.GetValue(task), field));
                    }
                }
            }
        }

        private SharedVariable Resolve(SharedVariable own, FieldInfo field)
        {
            if (string.IsNullOrEmpty(own?.Name))
            {
                return own?.Clone() ?? (SharedVariable)Activator.CreateInstance(field.FieldType);
            }

            if (variables.TryGetValue(own.Name, out var shared) && field.FieldType.IsInstanceOfType(shared))
            {
                return shared;
            }

            Debug.LogError($"BehaviorTree: {field.DeclaringType.Name}.{field.Name} names {own.Name}, which the tree has not as a {field.FieldType.Name}");
            return own.Clone();
        }

        private void Update()
        {
            if (root == null || Time.time < nextTickTime)
            {
                return;
            }

            // The tree ticks at most once per UpdateIntervalSeconds, checked in each Update.
            // Behavior Designer's BehaviorManager ticks its trees itself, every frame by default.
            nextTickTime = Time.time + BehaviorManager.instance.UpdateIntervalSeconds;
            if (!isAwake)
            {
                isAwake = true;
                root.OnAwake();
            }

            // Each tick reruns the whole tree from its root, whatever the last status was.
            // Behavior Designer ends a tree once its root completes, unless the tree is set to
            // restart when complete.
            root.OnUpdate();
        }
    }
}
