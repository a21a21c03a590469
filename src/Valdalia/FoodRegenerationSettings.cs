/*
 * A settings asset holding one FoodRegenerationProperties object plus a default regeneration time
 * of 30. SetData swaps in a new properties object at runtime.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "FoodRegenerationSettings", menuName = "Settings/FoodRegenerationSetings")]
    public class FoodRegenerationSettings : ScriptableObject
    {
        [SerializeField] private FoodRegenerationProperties foodRegenerationProperties;
        [SerializeField] private float defaulRegenerationFoodTime = 30f;

        public FoodRegenerationProperties FoodRegenerationProperties => foodRegenerationProperties;
        public float DefaulRegenerationFoodTime => defaulRegenerationFoodTime;

        public void SetData(FoodRegenerationProperties foodRegenerationProperties)
        {
            // Stores the reference itself, so later edits to the passed object show through this
            // asset.
            this.foodRegenerationProperties = foodRegenerationProperties;
        }
    }
}
