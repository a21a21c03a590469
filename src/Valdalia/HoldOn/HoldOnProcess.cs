using System;

namespace Valdalia.HoldOn
{
    /// <summary>
    /// Base of the hold-on processes: a subclass starts its work in Start and calls InvokeOnComplete
    /// once its result is stored.
    /// </summary>
    public abstract class HoldOnProcess : IHoldOnProcess
    {
        public event Action<IHoldOnProcess> OnComplete;

        public abstract void Start();

        public IHoldOnProcess AddListener(Action<IHoldOnProcess> onCompleteCallback)
        {
            OnComplete += onCompleteCallback;
            return this;
        }

        protected void InvokeOnComplete()
        {
            OnComplete?.Invoke(this);
        }
    }
}
