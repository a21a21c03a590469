// Stand-in for Behavior Designer (behaviour trees): Task, the node a tree is made of, and its status.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success
    }

    /// <summary>Not abstract, so that a tree asset's task fields can name their concrete type with "$type".</summary>
    [Serializable]
    public class Task
    {
        public virtual void OnAwake()
        {
        }

        public virtual TaskStatus OnUpdate() => throw new NotSupportedException($"{GetType().Name} has no OnUpdate");

        internal virtual Task Instantiate(BehaviorTree tree)
        {
            var copy = (Task)MemberwiseClone();
            tree.Bind(copy);
            return copy;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class Composite : Task
    {
        [SerializeField] private List<Task> children = new List<Task>();

        protected List<Task> Children => children;

        public override void OnAwake()
        {
            children.ForEach(child => child.OnAwake());
        }

        internal override Task Instantiate(BehaviorTree tree)
        {
            var copy = (Composite)base.Instantiate(tree);
            copy.children = children.ConvertAll(child => child.Instantiate(tree));
            return copy;
        }
    }

    /// <summary>Runs its children in order until one fails; succeeds when none fails.</summary>
    public class Sequence : Composite
    {
        public override TaskStatus OnUpdate()
        {
            foreach (var child in Children)
            {
                if (child.OnUpdate() == TaskStatus.Failure)
                {
                    return TaskStatus.Failure;
                }
            }

            return TaskStatus.Success;
        }
    }

    /// <summary>Runs its children in order until one succeeds; fails when none succeeds.</summary>
    public class Selector : Composite
    {
        public override TaskStatus OnUpdate()
        {
            foreach (var child in Children)
            {
                if (child.OnUpdate() == TaskStatus.Success)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
