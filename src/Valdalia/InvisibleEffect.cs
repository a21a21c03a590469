/*
 * Effect that ends itself on the first contact with any non-null body. It calls Complete, which
 * applies the end value through the setter, and losing contact does nothing.
 */
using System;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class InvisibleEffect<T> : Effect<T>, ICollidebleEffect
    {
        public InvisibleEffect(Action<T> setter, T startValue, T endValue, float duration, Type type, int level) : base(
            setter, startValue, endValue, duration, type, level)
        {
        }
        
        public void InCollisionAction(IPlayerBody eatable)
        {
            if (!eatable.IsNull())
            {
                Complete();
            }
        }

        public void OutCollisionAction(IPlayerBody body) { }
    }
}
