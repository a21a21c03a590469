using System;
using System.Collections.Generic;

namespace Valdalia
{
    /// <summary>
    /// One running instance of an effect asset. PlayerEffectBuilder activates it, deactivates it
    /// when its duration runs out or a stop is asked for, and listens for its completion.
    /// </summary>
    public abstract class BaseEffect
    {
        private Action onComplete;

        protected BaseEffect(Type type, int level, float duration)
        {
            Duration = duration;
        }

        /// <summary>
        /// The asset's duration; the builder scales it for positive effects.
        /// </summary>
        public float Duration { get; }

        public abstract void Activate();

        public abstract void Use(ValdaliaPlayer player, Action successCallback);

        public abstract void Deactivate();

        /// <summary>
        /// Callbacks run in the order they were added, once, when the effect completes.
        /// </summary>
        public BaseEffect OnComplete(Action action)
        {
            onComplete += action;
            return this;
        }

        public virtual void ApplyEffectServer(List<IPlayerBody> bodies) { }

        public virtual void ApplyEffectServer(IPlayerBody body) { }

        public virtual void StopServerEffect(List<IPlayerBody> bodies) { }

        protected virtual void Complete()
        {
            var callbacks = onComplete;
            onComplete = null;
            callbacks?.Invoke();
        }
    }
}
