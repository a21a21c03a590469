/*
 * Server-side magnet effect. Each body it is applied to gets a MagnetColliderControllerServer
 * carrying the effect's radius ratio and extra radius, which keeps that body's magnet trigger
 * sized. Stopping the server effect terminates the controller found on each body. The base class
 * calls run before the collider work in every override.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class MagnetEffect<T> : Effect<T>
    {
        private readonly float additionalRadius;
        private readonly float radiusRatio;
        public MagnetEffect(Action<T> setter, T startValue, T endValue, float duration, Type type, int level, float radiusRatio, float additionalRadius) : base(setter, startValue, endValue, duration, type, level)
        {
            this.radiusRatio = radiusRatio;
            this.additionalRadius = additionalRadius;
        }

        public override void ApplyEffectServer(List<IPlayerBody> bodies)
        {
            base.ApplyEffectServer(bodies);
            foreach (IPlayerBody body in bodies)
            {
                CreateCollider(body);
            }
        }
        
        public override void ApplyEffectServer(IPlayerBody body)
        {
            base.ApplyEffectServer(body);
            CreateCollider(body);
        }

        public override void StopServerEffect(List<IPlayerBody> bodies)
        {
            base.StopServerEffect(bodies);
            foreach (IPlayerBody body in bodies)
            {
                // GetComponent returns the first controller on the body. A body without one is
                // skipped.
                MagnetColliderControllerServer magnetService = body.GameObject.transform.gameObject.GetComponent<MagnetColliderControllerServer>();
                if (magnetService != null)
                {
                    magnetService.Terminate();
                }
            }
        }

        private void CreateCollider(IPlayerBody obj)
        {
            // SetParametrs takes radiusRatio before additionalRadius, the same order as this
            // constructor.
            MagnetColliderControllerServer coliderController = obj.GameObject.AddComponent<MagnetColliderControllerServer>();
            coliderController.SetParametrs(obj, radiusRatio, additionalRadius);
        }
    }
}
