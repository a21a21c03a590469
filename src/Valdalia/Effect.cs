/*
 * Timed effect that pushes a start value through a setter on Activate and an end value on
 * Complete. Deactivate goes through Complete, so both ending paths apply the end value before the
 * base completion runs.
 */
using System;
using DG.Tweening;

namespace Valdalia
{
    public class Effect<T> : BaseEffect
    {
        protected readonly T startValue;
        protected readonly T endValue;
        protected readonly Action<T> setter;
        public Effect(Action<T> setter, T startValue, T endValue, float duration, Type type, int level) : base(type, level,  duration)
        {
            this.startValue = startValue;
            this.endValue = endValue;
            this.setter = setter;
        }

        public override void Activate()
        {
            // A null setter, as BulletEffect passes, makes this a no-op, and subclasses then act
            // through signals instead.
            setter?.Invoke(startValue);
        }

        public override void Use(ValdaliaPlayer player, Action successCallback) { }
        
        public override void Deactivate()
        {
            Complete();
        }

        protected override void Complete()
        {
            setter?.Invoke(endValue);
            base.Complete();
        }
    }
}
