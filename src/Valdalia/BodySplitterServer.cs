/*
 * Splits player bodies into smaller ones and pushes the new pieces apart. The client split button
 * arrives through a static callback subscribed in the constructor; it halves every eligible body
 * and records the split in game statistics. A split signal instead breaks one targeted body into
 * several equal pieces arranged around a circle. Every pushed piece goes through BodyPusherServer
 * and raises OnBodySplitted. A body qualifies only above twice the default mass and while its
 * owner has fewer than MaxBodies bodies.
 */
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Valdalia
{
    public class BodySplitterServer
    {
        private const string Tag = "BodySplitter";
        /// <summary>
        /// Floor for the parent's speed in the split push, so a resting body still launches its
        /// half.
        /// </summary>
        private const float MinimalParentForce = 1f;

        private readonly float splittableMass;

        private readonly BodyFactory bodyFactory;
        private readonly PlayerSettings playerSettings;
        private readonly PlayersContainer playersContainer;
        private readonly IGameStatistics gameStatistics;
        private readonly BodyPusherServer bodyPusherServer;
        private readonly SignalBus signalBus;

        public event System.Action<IPlayerBody> OnBodySplitted;

        public BodySplitterServer(PlayerSettings playerSettings, BodyFactory bodyFactory, PlayersContainer playersContainer,
            IGameStatistics gameStatistics, BodyPusherServer bodyPusherServer, SignalBus signalBus)
        {
            this.bodyFactory = bodyFactory;
            this.playerSettings = playerSettings;
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;
            this.bodyPusherServer = bodyPusherServer;
            this.signalBus = signalBus;
            splittableMass = playerSettings.body.DefaultMass * 2f;

            GameStateServerCallbacks.OnClientPressedSplitButton += GameStateServerCallbacks_OnClientPressedSplitButton;
        }

        public void BodiesBinaryFission(ValdaliaPlayer owner, Vector2 direction, float forceFactor)
        {
            if (owner != null)
            {
                var bodies = owner.PlayerBodyContainer.Bodies;
                var isSplit = BodiesFission(bodies, owner, direction, forceFactor);
                if (isSplit)
                {
                    gameStatistics.SetPlayerSplitted(owner.UserData.Id);
                }
            }
        }

        public void SplitBody(SplitActionSignal splitActionArgs)
        {
            var playerBody = PlayerBodyUtility.GetPlayerBody(splitActionArgs.Target);
            if (playerBody.IsNull())
            {
                return;
            }

            var player = playersContainer.GetPlayer(playerBody.PlayerId);
            if (player.IsNull())
            {
                return;
            }

            var bodies = player.PlayerBodyContainer.Bodies;
            if (!IsPossibleSplit(playerBody, bodies))
            {
                return;
            }

            SplitBody(playerBody, splitActionArgs.PieceCount, player, splitActionArgs.PushForce);
            splitActionArgs.callback?.Invoke();
            SendApplySingleDamage(playerBody);
        }

        /// <summary>
        /// The mass test is strict: a body of exactly twice the default mass cannot split.
        /// </summary>
        private bool IsPossibleSplit(IPlayerBody playerBody, System.Collections.Generic.ICollection<IPlayerBody> existingBodies)
        {
            return playerBody.MassValue > (splittableMass)
                   && existingBodies.Count < playerSettings.body.MaxBodies;
        }

        private bool BodiesFission(System.Collections.Generic.IList<IPlayerBody> bodies, ValdaliaPlayer owner, Vector2 direction, float forceFactor)
        {
            // The loop bound is fixed before any splitting, so only indices present at the start
            // are visited.
            var splitCount = bodies.Count;
            var isSplit = false;

            for (int i = 0; i < splitCount; i++)
            {
                if (IsPossibleSplit(bodies[i], bodies))
                {
                    var bodyToSplit = bodies[i];
                    // Each half keeps half the area: mass 100 becomes two bodies of area 50, and
                    // SetSize is given the diameter of that circle.
                    var parentHalfMass = bodyToSplit.MassValue * 0.5f;
                    var halfBodyRadius = MathfGeometry.CircleRadiusFromArea(parentHalfMass);
                    bodyToSplit.SetSize(halfBodyRadius * 2f);

                    var newBody = bodyFactory.CreateBody(owner, bodyToSplit.Position, halfBodyRadius * 2f);
                    if (newBody == null)
                    {
                        GameLogger.Error("BodySplitter: Split NullReferenceException");
                        // The parent was already shrunk, so this restores its original area when
                        // no new body could be created.
                        bodyToSplit.SetSizeArea(parentHalfMass * 2f);
                        continue;
                    }

                    bodyToSplit.SendAudioEvent(SoundType.SFX.Spilt);
                    SplitBodyWithParent(bodyToSplit, newBody, direction, forceFactor);
                    isSplit = true;
                }
            }

            return isSplit;
        }
        
        private void SplitBody(IPlayerBody playerBody, int pieceCount, ValdaliaPlayer owner, float force)
        {
            // Piece count is capped by how many default masses the body holds and by free body
            // slots. Mass 350 with default 50 gives 7, so a request of 4 stays 4. MaxBodies 16
            // with 14 bodies allows 16 - 14 + 1 = 3, the +1 because the parent is reused as a
            // piece.
            var radiusMultiplier = Mathf.RoundToInt(playerBody.MassValue / playerSettings.body.DefaultMass);
            pieceCount = radiusMultiplier > pieceCount ? pieceCount : radiusMultiplier;
            var maxPieces = playerSettings.body.MaxBodies - owner.PlayerBodyContainer.Bodies.Count + 1;
            pieceCount = maxPieces > pieceCount ? pieceCount : maxPieces;

            // Each piece gets the diameter of a circle whose area is an equal share of the
            // parent's mass.
            var pieceRadius =
                MathfGeometry.CircleRadiusFromArea(playerBody.MassValue / pieceCount) * 2f;
            var parentBodyPosition = playerBody.Position;

            playerBody.SetSize(pieceRadius);
            IPlayerBody[] bodiesToSplit = new IPlayerBody[pieceCount];
            bodiesToSplit[0] = playerBody;

            for (int i = 1; i < pieceCount; i++)
            {
                var splittedBody = bodyFactory.CreateBody(owner, parentBodyPosition, pieceRadius);
                if (splittedBody == null)
                {
                    GameLogger.Error("BodySplitter: SplitBody NullReferenceException");
                    // Returns before any push, so the parent stays at its reduced size and pieces
                    // already created stay where they were spawned.
                    return;
                }

                bodiesToSplit[i] = splittedBody;
            }

            RoundSplitBodies(bodiesToSplit, force);
        }

        private void SplitBodyWithParent(IPlayerBody parentBody, IPlayerBody splitedBody, Vector2 direction,
            float force)
        {
            direction = direction == Vector2.zero ? Random.insideUnitCircle.normalized : direction;
            // Push strength scales with the parent's velocity change (at least 1), the force
            // factor and a settings ratio for the new body's mass. Only the new body is pushed.
            var magnitude = parentBody.PhysicalBody.DeltaVelocity.magnitude;
            magnitude = magnitude > MinimalParentForce ? magnitude : MinimalParentForce;
            var splitVector = direction * force *
                              magnitude * playerSettings.body.GetSplitMassForceRatio(splitedBody.MassValue);

            PushBodyAfterSplit(splitedBody, splitVector);
        }

        private void RoundSplitBodies(IPlayerBody[] bodiesToSplit, float force)
        {
            // The start angle is random between 0 and 180 degrees, then each body turns by 360 /
            // count, so 3 pieces leave 120 degrees apart.
            var splitDirection = Vector2.right.Rotate(Random.Range(0f, 180f));
            var rotateDegreeToNextBody = 360f / bodiesToSplit.Length;
            foreach (var body in bodiesToSplit)
            {
                PushBodyAfterSplit(body, splitDirection * force);
                splitDirection = splitDirection.Rotate(rotateDegreeToNextBody);
            }
        }

        private void PushBodyAfterSplit(IPlayerBody playerBody, Vector2 splitVector)
        {
            bodyPusherServer.PushBodyWithDirectionByForce(playerBody, splitVector);

            OnBodySplitted?.Invoke(playerBody);
        }

        private void SendApplySingleDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new ApplySingleDamageSignalizationSignal(playerBody));
        }

        private void GameStateServerCallbacks_OnClientPressedSplitButton(int playerId)
        {
            var player = playersContainer.GetPlayer(playerId);
            if (player == null)
            {
                return;
            }

            // Uses the player's last input as the split direction and the configured
            // SplitForceFactor.
            BodiesBinaryFission(player, player.LastInput, playerSettings.body.SplitForceFactor);
        }
    }
}
