/*
 * Applies impulse pushes to player bodies in response to action signals. A directed push moves one
 * body along the sender's velocity. A dash pushes all of the sender's own bodies along its last
 * input. A shock wave pushes nearby bodies of other players radially away from the sender. Every
 * path ends in AddForceImpulse on a body's physical body, and the signal callback runs after the
 * pushes.
 */
using System.Linq;
using UnityEngine;

namespace Valdalia
{
    public class BodyPusherServer
    {
        private const string Tag = "BodyPusher";

        private readonly PlayersContainer playersContainer;
        private readonly EffectsSpawnerServer effectsSpawnerServer;

        public BodyPusherServer(PlayersContainer playersContainer, EffectsSpawnerServer effectsSpawnerServer)
        {
            this.playersContainer = playersContainer;
            this.effectsSpawnerServer = effectsSpawnerServer;
        }

        public void PushDirectionPlayerBody(PushDirectionActionSignal signal)
        {
            var playerBody = signal.Target.GetComponent<IPlayerBody>();
            if (playerBody.IsNull())
            {
                return;
            }

            // Stops when the body's owner is not found in PlayersContainer.
            var ownerPlayer = playersContainer.GetPlayer(playerBody.PlayerId);
            if (ownerPlayer == null)
            {
                return;
            }

            var targetDirectable = signal.Sender.GetComponent<IDirectable>();
            if (targetDirectable.IsNull())
            {
                return;
            }

            var velocity = targetDirectable.DirectionVelocity;

            // Push strength is the sender's current direction velocity scaled by DefaultForce, so
            // a still sender gives a zero push.
            PushBodyWithDirectionByForce(playerBody, velocity * signal.DefaultForce);
            signal.callback?.Invoke();
        }

        public void PushBodyWithDirectionByForce(IPlayerBody playerBody, Vector2 force)
        {
            PushedPlayerBodyInDirection(playerBody, force);
        }

        public void PushPlayerBodies(PushActionSignal args)
        {
            var playerBodyContainer = args.Sender.GetComponent<ValdaliaPlayer>();

            var pushSelf = args.Force;
            var firstBody = playerBodyContainer.PlayerBodyContainer.Bodies.FirstOrDefault();
            if (firstBody != null)
            {
                firstBody.SendAudioEvent(SoundType.SFX.Dash);
            }

            PushPlayerBodies(playerBodyContainer, pushSelf);
            args.callback?.Invoke();
        }

        public void PushBodiesByShockWave(ShockWaveActionSignal signal)
        {
            var player = signal.Sender.GetComponent<ValdaliaPlayer>();
            var bounds = player.PlayerBodyBoundsCalculator.GetBounds();
            var center = bounds.Center;
            var playerId = player.UserData.Id;
            // The search radius adds the larger bounds side to the effective radius, covering the
            // sender's spread of bodies. For example, radius 3 with bounds 4 by 6 gives 9.
            var radiusBodyesCheck = signal.EffectiveRadius + Mathf.Max(bounds.Width, bounds.Height);
            var pushPower = signal.PushForce;

            // Colliders on the server layer inside the circle are filtered to bodies whose
            // PlayerId differs from the sender's, so the sender's own bodies are not pushed.
            var otherPlayerBodies = Physics2D
                .OverlapCircleAll(center, radiusBodyesCheck,
                    BitMathHelper.ConvertIntToBit(LayersConstants.ServerLayer))
                .Select(x => x.GetComponent<PlayerBody>())
                .Where(x => x.PlayerId != playerId)
                .ToList();
            foreach (var playerBody in otherPlayerBodies)
            {
                // Each body is pushed away from the bounds centre with the same magnitude,
                // whatever its distance.
                var pushVector = (playerBody.Position - center).normalized * pushPower;
                PushedPlayerBodyInDirection(playerBody, pushVector);
            }

            var effects = effectsSpawnerServer.CreateEffect(EffectType.Shockwave);
            if (effects != null)
            {
                effects.SetPosition(center);
                // The effect is scaled by the search radius, not by the signal's effective radius.
                effects.SetScale(radiusBodyesCheck);
            }

            signal.callback?.Invoke();
        }

        private void PushPlayerBodies(ValdaliaPlayer owner, float force)
        {
            PushedAllPlayerBodies(owner, owner.LastInput, force);
        }

        private void PushPlayerBodyInDirection(IPlayerBody playerBody, Vector2 pushVector)
        {
            playerBody.PhysicalBody.AddForceImpulse(pushVector);
        }

        private void PushedAllPlayerBodies(ValdaliaPlayer player, Vector2 direction, float pushForce)
        {
            var playerBodies = player.PlayerBodyContainer.Bodies;

            // With no input, one random unit direction is drawn and shared by all bodies, so they
            // move together.
            direction = direction == Vector2.zero ? Random.insideUnitCircle.normalized : direction;
            var pushingVector = direction * pushForce;

            foreach (IPlayerBody playerBody in playerBodies)
            {
                PushPlayerBodyInDirection(playerBody, pushingVector);
            }
        }

        private void PushedPlayerBodyInDirection(IPlayerBody playerBody, Vector2 force)
        {
            PushPlayerBodyInDirection(playerBody, force);
        }
    }
}
