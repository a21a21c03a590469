/*
 * Keeps the mass-equality effect on only for bodies that keep being reported through AddBody. The
 * first report switches a body's effect on and registers it, and later reports raise its count.
 * Each fixed tick resets counts to zero. A body whose count is already zero, meaning it had no
 * report since the previous tick, is unregistered and switched off. Example: AddBody makes the
 * count 1; the next tick sets it to 0; if no AddBody comes before the following tick, the effect
 * stops.
 */
using System.Collections.Generic;
using Zenject;

namespace Valdalia
{
    public class MassEqualitySystemClient : IMassEqualitySystemClient, IFixedTickable
    {
        /// <summary>
        /// The list gives a stable order to walk while dictionary values are rewritten. Removals
        /// wait in playerBodiesToDelete.
        /// </summary>
        private readonly List<IPlayerBody> playerBodiesForCheck = new List<IPlayerBody>();
        private readonly Dictionary<IPlayerBody, int> playerBodyHandDict = new Dictionary<IPlayerBody, int>();
        private readonly List<IPlayerBody> playerBodiesToDelete = new List<IPlayerBody>();
        public void FixedTick()
        {
            if (playerBodyHandDict.Count > 0)
            {
                Tick();
            }
        }
        
        public void AddBody(IPlayerBody playerBody)
        {
            AddBodyToDict(playerBody);
        }

        private void Tick()
        {
            for (int i = 0, iLength = playerBodiesForCheck.Count; i < iLength; i++)
            {
                IPlayerBody bodyObject = playerBodiesForCheck[i];
                if (playerBodyHandDict[bodyObject] == 0)
                {
                    playerBodiesToDelete.Add(bodyObject);
                }
                else
                {
                    playerBodyHandDict[bodyObject] = 0;
                }
            }
            // Removal happens after the first loop, because removing from playerBodiesForCheck
            // inside it would shift indices against the cached length.
            for (int i = 0, iLength = playerBodiesToDelete.Count; i < iLength; i++)
            {
                IPlayerBody bodyObject = playerBodiesToDelete[i];
                playerBodyHandDict.Remove(bodyObject);
                playerBodiesForCheck.Remove(bodyObject);
                StopMassEqualityEffect(bodyObject);
            }
            playerBodiesToDelete.Clear();
        }

        private void AddBodyToDict(IPlayerBody playerBody)
        {
            if (playerBodyHandDict.ContainsKey(playerBody))
            {
                playerBodyHandDict[playerBody]++;
            }
            else
            {
                playerBodyHandDict.Add(playerBody, 1);
                playerBodiesForCheck.Add(playerBody);
                StartMassEqualityEffect(playerBody);
            }
        }

        private void StartMassEqualityEffect(IPlayerBody playerBody)
        {
            playerBody.SetActiveMassEqualityEffect(true);
        }

        private void StopMassEqualityEffect(IPlayerBody playerBody)
        {
            playerBody.SetActiveMassEqualityEffect(false);
        }
    }
}
