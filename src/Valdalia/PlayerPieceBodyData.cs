/*
 * An asset holding a spawned player piece's mass and start force; it classifies the piece as Food
 * and gives each spawned object a FoodPriorityProvider.
 */
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PlayerPieceBodyData", menuName = "Objects/Bullets/PlayerPieceBodyData")]
    public class PlayerPieceBodyData : BaseSpawnableObjectData
    {
        private const string ObjectTag = "PlayerPieceBodyData";

        [SerializeField]
        [Header("PlayerPieceBodyData")]
        private float mass = 2f;
        [SerializeField]
        private float startForce = 10f;

        public float MassValue => mass;
        public float StartForce => startForce;
        
        public override string GroupTag => ObjectTag;
        public override ObjectType ObjectType => ObjectType.Food;

        /// <summary>
        /// The factory calls this on each new piece before handing it out.
        /// </summary>
        public override void AddRequiredComponents(GameObject gameObj)
        {
            gameObj.AddComponent<FoodPriorityProvider>();
        }
    }
}
