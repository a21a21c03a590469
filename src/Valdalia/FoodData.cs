/*
 * Spawnable data for food pellets. It attaches a FoodObject, removes any FoodClient component,
 * adds a priority provider and gives the FoodObject this asset, whose mass defaults to 1.
 */
using UnityEngine;
using Valdalia.NPC.Core;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "Food", menuName = "Install/Food/Food")]
    public class FoodData : BaseSpawnableObjectData
    {
        private const string ObjectTag = "Food";
        
        [Header("FoodData")]
        [SerializeField]
        private float mass = 1;

        public float MassValue => mass;

        public override string GroupTag => ObjectTag;

        public override ObjectType ObjectType => ObjectType.Food;

        public override void AddRequiredComponents(GameObject gameObj)
        {
            FoodObject foodObject = gameObj.AddComponent<FoodObject>();
            // Unity's Destroy is deferred, so the FoodClient component is removed at the end of
            // the frame, not at once.
            Destroy(gameObj.GetComponent<FoodClient>());
            gameObj.AddComponent<FoodPriorityProvider>();
            
            foodObject.SetData(this);
        }
    }
}
