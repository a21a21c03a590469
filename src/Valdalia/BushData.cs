/*
 * Spawnable data for bushes. It adds the Bush component, a prefab injector and a pathfinding
 * priority provider, then configures the bush with its size settings and ability.
 */
using UnityEngine;
using Valdalia.NPC.Core;
using Valdalia.Settings;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "Bush", menuName = "Objects/Bush")]
    public class BushData : BaseSpawnableObjectData
    {
        private const string ObjectTag = "Objects";
        
        [SerializeField]
        [Header("BushData")]
        private AbilityData abilityData;
        
        [Header("Size")]
        [SerializeField]
        private BushSettings bushSettings;
        
        /// <summary>
        /// Bushes are grouped under "Objects" and report ObjectType.None rather than a type of
        /// their own.
        /// </summary>
        public override string GroupTag => ObjectTag;

        public override ObjectType ObjectType => ObjectType.None;

        public override void AddRequiredComponents(GameObject gameObj)
        {
            Bush bush = gameObj.AddComponent<Bush>();
            gameObj.AddComponent<PrefabInjector>();
           
            // The priority provider is given the new Bush before bush.Setup runs.
            SetPathfindingComponents(gameObj, bush);
            bush.Setup(bushSettings, abilityData);
        }
        
        private void SetPathfindingComponents(GameObject gameObject, Bush bush)
        {
            gameObject.AddComponent<BushPriorityProvider>().Setup(bush);
        }
    }
}
