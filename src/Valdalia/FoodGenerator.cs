/*
 * Builds a square grid of networked food quads and refills their food over time. GenerateMap
 * instantiates one FoodQuad per grid cell with randomly chosen layout values and keeps every quad
 * in foodQuads. Tick counts up to the regeneration interval. While the battle-royale zone is in
 * any state other than None, it then refills the quads that overlap the current zone circle, up to
 * the configured density.
 */
using System.Linq;
using UnityEngine;
using Bolt;
using System.Collections.Generic;
using Zenject;
 
namespace Valdalia
{
    public class FoodGenerator : ITickable
    {
        /// <summary>
        /// These four fields only carry the random values for the quad currently being built in
        /// GenerateMap.
        /// </summary>
        private int angle;
        private int bakedFoodIndex;
        private int bakedBitMaskIndex;
        private int shift;
        

        private FoodQuadSettings foodQuadSettings;
        private BRZoneManagerServer brZoneManagerServer;
        private FoodRegenerationSettings foodRegenerationSettings;

        private readonly List<FoodQuad> foodQuads = new List<FoodQuad>();

        private float timer;

        public FoodGenerator(
            BRZoneManagerServer brZoneManagerServer, 
            FoodQuadSettings foodQuadSettings, 
            FoodRegenerationSettings foodRegenerationSettings)
        {
            this.foodQuadSettings = foodQuadSettings;
            this.brZoneManagerServer = brZoneManagerServer;
            this.foodRegenerationSettings = foodRegenerationSettings;
        }


        public void Tick()
        {
            timer += Time.deltaTime;

            var properties = foodRegenerationSettings.FoodRegenerationProperties;
            if (timer >= properties.RegenerationTime)
            {
                // Resetting to zero drops any time past RegenerationTime from this frame.
                timer = 0;
                
                RegenerateFood();
            }
        }
        
        
        public void GenerateMap()
        {
            var numberOfQuadsInLine = foodQuadSettings.NumberOfQuadsInLine;

            var foodMap = new GameObject("FoodMap");
            var quadSize = new Vector2(
                foodQuadSettings.FoodMapSize / numberOfQuadsInLine,
                foodQuadSettings.FoodMapSize / numberOfQuadsInLine
            );
            // The map is centred on the origin. Example: FoodMapSize 100 with 4 quads per line
            // gives an offset of −50 and quad centres at −37.5, −12.5, 12.5 and 37.5 on each axis.
            var foodMapOffset = foodQuadSettings.FoodMapSize * -.5f;

            for (var i = 0; i < numberOfQuadsInLine; i++)
            {
                for (var j = 0; j < numberOfQuadsInLine; j++)
                {
                    // Random.Range with integer arguments excludes the maximum, so angle is 0–3
                    // and shift is 0–63.
                    angle = Random.Range(0, 4);
                    bakedFoodIndex = Random.Range(0, foodQuadSettings.NumberOfBakedArraysOfFoodUnit);
                    bakedBitMaskIndex = Random.Range(0, foodQuadSettings.NumberOfBakedArraysOfDisabledMasks);
                    shift = Random.Range(0, 64);

                    var position = new Vector3(
                        foodMapOffset +
                        (foodQuadSettings.FoodMapSize * (i + .5f)) / numberOfQuadsInLine,
                        foodMapOffset + (foodQuadSettings.FoodMapSize * (j + .5f)) / numberOfQuadsInLine
                    );

                    // The token carries these random choices along with the instantiated entity.
                    var foodInitDataToken = new FoodInitProtocolToken()
                    {
                        angle = angle, shift = shift, bakedFoodIndex = bakedFoodIndex, bakedBitMaskIndex = bakedBitMaskIndex
                    };

                    var buildObject = BoltNetwork.Instantiate(BoltPrefabs.FoodQuad, foodInitDataToken, position, Quaternion.identity);
                    // All quads are grouped under one new FoodMap object. Calling GenerateMap
                    // again creates a second map and adds its quads to the same list.
                    buildObject.transform.SetParent(foodMap.transform);

                    var quad = buildObject.GetComponent<FoodQuad>();
                    foodQuads.Add(quad);

                    buildObject.ActivatePOI(quadSize, LayersConstants.FoodQuad).SetActiveIdle(false);
                }
            }
        }


        public void RegenerateFoodInArea(Vector2 center, float radius)
        {
            var properties = foodRegenerationSettings.FoodRegenerationProperties;
            var globalDencity = properties.FoodRegenerationDensity;
           
            
            // Only colliders on the food-quad layer are found. Each is mapped to its parent
            // FoodQuad and kept only if its density is below the global density.
            var quads = Physics2D.OverlapCircleAll(center, radius, BitMathHelper.ConvertIntToBit(LayersConstants.FoodQuad))
                .Select(x => x.GetComponentInParent<FoodQuad>())
                .Where(x => x.LocalDensity < globalDencity)
                .ToList();
            
            // Shuffling changes which quads are refilled first on each pass.
            quads.Shuffle();
            
            foreach (var quad in quads)
            {
                // Regrowth scales with the density gap. Example: global 0.5 and local 0.25 give
                // round(64 × 0.25) = 16 units as this quad's maximum.
                var maxNumberOfEdiblePopulationsForAnepiped = Mathf.RoundToInt(
                    64 * (globalDencity - quad.LocalDensity)
                );
                
                quad.RegenerateRandomFoodUnitsInZone(maxNumberOfEdiblePopulationsForAnepiped, center, radius);
            }
        }


        /// <summary>
        /// No regeneration happens while the zone is not running (before the match and after it).
        /// </summary>
        private void RegenerateFood()
        {
            if (brZoneManagerServer.CurrentBRZoneState != BRZoneState.None)
            {
                RegenerateFoodInArea(brZoneManagerServer.CurrentCenter, brZoneManagerServer.CurrentRadius);
            }
        }
    }
}
