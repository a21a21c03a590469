/*
 * Knocks mass off player bodies and turns it into loose piece bodies. Langolier damage is
 * continuous: ApplyLangolierDamage registers a body in knockMassBodies, Tick accrues damage each
 * frame, and StopLangolierDamage or the body being eaten removes the entry. Bullet damage is
 * applied once per signal. Both paths convert damage into whole pieces through
 * GetDamageWithCreatePieces and shrink the body. Signals tell damage feedback to start, stop or
 * show a single hit.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Valdalia
{
    public class BeatOutMassSystem : ITickable
    {
        private const string Tag = "BeatMassSystem";

        private readonly PlayerPieceBodyFactory bodyFactory;
        private readonly SignalBus signalBus;

        private readonly float defaultMass;

        /// <summary>
        /// One entry per body under continuous damage. BeatData carries the damage rates and the
        /// damage accrued but not yet turned into pieces.
        /// </summary>
        private readonly Dictionary<IPlayerBody, BeatData> knockMassBodies =
            new Dictionary<IPlayerBody, BeatData>();

        public BeatOutMassSystem(PlayerSettings playerSettings, PlayerPieceBodyFactory bodyFactory, SignalBus signalBus)
        {
            this.bodyFactory = bodyFactory;
            this.signalBus = signalBus;
            defaultMass = playerSettings.body.DefaultMass;
        }

        public void Tick()
        {
            foreach (var knockMassBody in knockMassBodies)
            {
                var playerBody = knockMassBody.Key;
                if (playerBody.IsNull())
                {
                    GameLogger.Warning("BeatMassSystem, Player body is Null");
                    continue;
                }

                var bodyData = knockMassBody.Value;
                // GetDamageWithCreatePieces returns the mass actually spawned as pieces, and
                // subtracting it carries the rest into later frames. The rest is the part smaller
                // than one piece, or all of it when no pieces could be spawned.
                bodyData.CurrentReceivedDamage += ApplyDamageOverTime(playerBody, Time.deltaTime,
                    bodyData.PercentMassDamage, bodyData.OffsetMassDamage);
                bodyData.CurrentReceivedDamage -=
                    GetDamageWithCreatePieces(bodyData.CurrentReceivedDamage, playerBody, bodyData.PieceData);
            }
        }

        public void ApplyLangolierDamage(StartLangolierSignal langolierSignal)
        {
            var playerBody = PlayerBodyUtility.GetPlayerBody(langolierSignal.Target);
            if (playerBody.IsNull())
            {
                return;
            }
            // A body already under langolier damage keeps its first rates; repeated start signals
            // for it are ignored.
            if (!knockMassBodies.ContainsKey(playerBody))
            {
                // Subscribing to OnBodyEaten removes the entry once the body is eaten, so Tick
                // stops damaging it.
                playerBody.OnBodyEaten += StopLangolierDamage;
                knockMassBodies.Add(playerBody, new BeatData(langolierSignal.OffsetMassDamage,
                    langolierSignal.PercentMassDamage,
                    langolierSignal.PieceData));

                SendStartApplyDamage(playerBody);
            }
        }

        public void ApplyBulletDamage(BeatOutMassActionSignal actionSignal)
        {
            var playerBody = PlayerBodyUtility.GetPlayerBody(actionSignal.Target);
            if (playerBody.IsNull())
            {
                return;
            }
            // Single hits use a time factor of 1, so the damage is the full percent plus offset.
            // Any part short of a whole piece is not kept.
            var offsetDamage = ApplySingleDamage(playerBody, actionSignal.PercentMassDamage,
                actionSignal.OffsetMassDamage);
            GetDamageWithCreatePieces(offsetDamage, playerBody, actionSignal.PieceData);

            SendApplySingleDamage(playerBody);
        }

        public void StopLangolierDamage(StopLangolierSignal langolierSignal)
        {
            StopLangolierDamage(langolierSignal.playerBody);
        }

        private float ApplySingleDamage(IPlayerBody playerBody, float percentDamage, float offsetMass)
        {
            return ApplyDamageOverTime(playerBody, 1f, percentDamage, offsetMass);
        }

        private float ApplyDamageOverTime(IPlayerBody playerBody, float deltaTime,
            float percentMassDamage, float offsetDamage)
        {
            var currentMass = playerBody.MassValue;
            // Percent of current mass plus a flat offset, scaled by time. For example, 10 percent
            // of mass 200 plus offset 5 over a 0.02 s frame is (20 + 5) * 0.02 = 0.5.
            var damage = (percentMassDamage * 0.01f * currentMass + offsetDamage) * deltaTime;
            return damage;
        }

        private float GetDamageWithCreatePieces(float takenDamage, IPlayerBody playerBody, PlayerPieceBodyData bodyData)
        {
            var singlePieceMass = bodyData.MassValue;
            // Truncated to whole pieces: damage 7 with piece mass 2 gives 3 pieces.
            var pieceCount = (int) (takenDamage / singlePieceMass);

            if (pieceCount <= 0)
            {
                return 0f;
            }

            // For mass 200 and default mass 50 this is 150 / 200 = 0.75, cast to 0, so the
            // damage-based count stands.
            var countFactor = (int) ((playerBody.MassValue - defaultMass) / playerBody.MassValue);
            pieceCount = countFactor > pieceCount ? countFactor : pieceCount;

            var massOfMass = singlePieceMass * pieceCount;
            var bodyMassValue = playerBody.MassValue - massOfMass;
            // A body is not shrunk to or below the default mass; in that case nothing spawns and 0
            // is returned.
            if (bodyMassValue <= defaultMass)
            {
                return 0f;
            }

            // Pieces get evenly spaced directions around the full circle. Each starts on the
            // body's edge and is moved along its own direction vector.
            var startDistance =
                MathfGeometry.GetRandomEqualsVectorsOnCircle(bodyData.StartForce, pieceCount, 360f);
            for (var i = 0; i < pieceCount; i++)
            {
                var startOffset = startDistance[i].normalized * playerBody.Radius;
                var pieceBody = bodyFactory.CreatePieceBody(playerBody.Position + startOffset, bodyData);
                pieceBody.Move(startDistance[i]);
            }

            // Continuing the example, 3 pieces of mass 2 take 6 from a body of 200, leaving 194,
            // and 6 is returned.
            playerBody.SetSizeArea(bodyMassValue);
            return massOfMass;
        }

        /// <summary>
        /// Shared by the stop signal and the OnBodyEaten callback. Unsubscribing here means a later
        /// eaten event no longer reaches this handler for an untracked body.
        /// </summary>
        private void StopLangolierDamage(IPlayerBody playerBody)
        {
            if (playerBody.IsNull())
            {
                return;
            }

            playerBody.OnBodyEaten -= StopLangolierDamage;
            knockMassBodies.Remove(playerBody);
            SendStopApplyDamage(playerBody);
        }

        private void SendStartApplyDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new StartDamageSignalizationSignal(playerBody));
        }

        private void SendStopApplyDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new StopDamageSignalizationSignal(playerBody));
        }

        private void SendApplySingleDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new ApplySingleDamageSignalizationSignal(playerBody));
        }

        /// <summary>
        /// Rates are fixed at registration; only CurrentReceivedDamage changes, and only from Tick.
        /// </summary>
        private class BeatData
        {
            public float OffsetMassDamage { get; }
            public float PercentMassDamage { get; }
            public float CurrentReceivedDamage { get; set; }
            public PlayerPieceBodyData PieceData { get; }

            public BeatData(float offsetMassDamage, float percentMassDamage,PlayerPieceBodyData pieceData)
            {
                OffsetMassDamage = offsetMassDamage;
                PercentMassDamage = percentMassDamage;
                CurrentReceivedDamage = 0f;
                PieceData = pieceData;
            }
        }
    }
}
