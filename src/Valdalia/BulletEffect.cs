/*
 * Bullet effect that sends its values over the signal bus instead of through a setter. The base is
 * built with a null setter, the effect data as the start value and null as the end value. Activate
 * and Complete each fire ApplyBulletItemSignal, and Use passes the player and callback on in a
 * UseBulletSignal.
 */
using System;
using DG.Tweening;

namespace Valdalia
{
    public class BulletEffect : Effect<BulletEffectData>
    {
        private readonly ValdaliaPlayer player;

        public BulletEffect(ValdaliaPlayer player, BulletEffectData effectData, float duration, Type type, int level) : base(null, effectData, null, duration, type, level)
        {
            this.player = player;
        }

        public override void Activate()
        {
            base.Activate();
            SignalBusGarage.SignalBus.Fire(new ApplyBulletItemSignal(player, this.startValue, null));
        }

        public override void Use(ValdaliaPlayer player, Action successCallback)
        {
            base.Use(player, successCallback);
            SignalBusGarage.SignalBus.Fire(new UseBulletSignal(player, successCallback));
        }

        protected override void Complete()
        {
            base.Complete();
            // endValue is null here, so this signal carries no bullet data.
            SignalBusGarage.SignalBus.Fire(new ApplyBulletItemSignal(player, this.endValue, null));
        }
    }
}
