// Stand-in for Behavior Designer (behaviour trees): shared variables, values the tasks of one tree share by name.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// In a tree asset, a task field holding a variable with a name is bound to the tree's variable of that name;
    /// one without a name stays the task's own. Not abstract, so that a list of them can name each one's type with "$type".
    /// </summary>
    [Serializable]
    public class SharedVariable
    {
        [SerializeField] private string name;

        internal string Name => name;

        internal virtual void SetValue(object value) => throw new NotSupportedException($"{GetType().Name} holds no value");

        internal SharedVariable Clone() => (SharedVariable)MemberwiseClone();
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] private T value;

        public T Value
        {
            get => value;
            set => this.value = value;
        }

        internal override void SetValue(object value) => this.value = (T)value;
    }
}
