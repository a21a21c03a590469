/*
 * Merges all of a player's bodies into the first one when a merge signal comes from a player with
 * more than one body. The other bodies are eaten and their mass is added to the first body. A
 * merge effect is then placed at the former centre of mass and sized to the grown body.
 */
using UnityEngine;

namespace Valdalia
{
    public class BodyMergerServer
    {
        private const string Tag = "BodyMerger";
        private readonly EffectsSpawnerServer effectsSpawnerServer;

        public BodyMergerServer(EffectsSpawnerServer effectsSpawnerServer)
        {
            this.effectsSpawnerServer = effectsSpawnerServer;
        }

        public void MergeBody(MergeActionSignal mergeActionArgs)
        {
            var player = mergeActionArgs.Sender.GetComponent<ValdaliaPlayer>();
            if (player != null)
            {
                var playerBodyContainer = player.PlayerBodyContainer;
                if (playerBodyContainer.BodyCount > 1)
                {
                    MergeBody(playerBodyContainer.Bodies);
                    mergeActionArgs.callback?.Invoke();
                }
            }
        }

        private void MergeBody(System.Collections.Generic.List<IPlayerBody>  bodies)
        {
            // Taken before any body is eaten, while every body still counts toward the centre.
            var centreMass = PlayerBodyUtility.GetCentreMass(bodies);
            var mainBody = bodies.FirstItem();
            var totalMass = 0f;
            // Runs from the last index down to 1, so the first body is kept and absorbs the mass
            // of the rest.
            for (int i = bodies.Count - 1; i > 0; i--)
            {
                var body = bodies[i];
                totalMass += body.MassValue;
                body.BeEaten();
            }

            mainBody.ChangeSizeArea(totalMass);

            var beatEffect = effectsSpawnerServer.CreateEffect(EffectType.Merge);
            if (beatEffect != null)
            {
                beatEffect.SetPosition(centreMass);
                beatEffect.SetScale(mainBody.Size);
            }
        }
    }
}
