/*
 * Startable process that passes itself to OnComplete; AddListener returns it, so calls can be
 * chained.
 */
using System;

namespace Valdalia.HoldOn
{
    public interface IHoldOnProcess
    {
        event Action<IHoldOnProcess> OnComplete;

        void Start();
    
        IHoldOnProcess AddListener(Action<IHoldOnProcess> onCompleteCallback);
    }
}
