/*
 * While this effect is active, touching a non-null body fires StartLangolierSignal with that
 * body's game object, the offset and percent damage, and the piece body data. Losing contact with
 * a body fires StopLangolierSignal for it, so a start and a stop come in pairs per contact.
 */
using System;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class LangolierActiveEffect<T> : Effect<T>, ICollidebleEffect
    {
        private readonly float percentDamageLangolier;
        private readonly float offsetDamageLangolier;
        private readonly float langolierPieceForece;
        private readonly PlayerPieceBodyData pieceBodyData;
        

        /// <summary>
        /// The constructor takes offset before percent, and the signal receives them in that same
        /// order.
        /// </summary>
        public LangolierActiveEffect(Action<T> setter, T startValue, T endValue, float duration, Type type, int level,
            PlayerPieceBodyData pieceBodyData, float offsetDamageLangolier, float percentDamageLangolier) : base(
            setter, startValue, endValue, duration, type, level)
        {
            this.pieceBodyData = pieceBodyData;
            this.offsetDamageLangolier = offsetDamageLangolier;
            this.percentDamageLangolier = percentDamageLangolier;
        }

        public void InCollisionAction(IPlayerBody eatable)
        {
            if (eatable.IsNull()) return;

            SignalBusGarage.SignalBus.Fire(new StartLangolierSignal(eatable.GameObject, offsetDamageLangolier,
                percentDamageLangolier, pieceBodyData));
        }

        public void OutCollisionAction(IPlayerBody body)
        {
            if (body.IsNull()) return;

            SignalBusGarage.SignalBus.Fire(new StopLangolierSignal(body));
        }
    }
}
