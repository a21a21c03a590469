// Stand-in for the Unity engine: AsyncOperation, a background operation that can be waited on.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        /// <summary>Added after completion, a handler runs at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value?.Invoke(this);
                else _completed += value;
            }
            remove => _completed -= value;
        }

        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal void Complete()
        {
            isDone = true;
            _completed?.Invoke(this);
            _completed = null;
        }
    }
}
