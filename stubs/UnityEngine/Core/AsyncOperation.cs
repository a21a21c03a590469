// Stand-in for the Unity engine: AsyncOperation, a background operation; nothing here runs in the background, so each is done when returned.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>Added to a finished operation, a handler runs at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add => value?.Invoke(this);
            remove { }
        }
    }
}
