/*
 * A serializable pair of regeneration values edited in the inspector: a density cap with a 0 to 1
 * slider and a regeneration time that defaults to 5.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [Serializable]
    public class FoodRegenerationProperties
    {
        /// <summary>
        /// Range limits only the inspector slider; the property setter accepts any value.
        /// </summary>
        [SerializeField, Range(0f, 1f), Tooltip("Max food density in percen / 100, that will regeneration")] private float foodRegenerationDensity;
        
        [SerializeField] private float regenerationTime = 5f;
        
        public float FoodRegenerationDensity 
        {
            get => foodRegenerationDensity;
            set => foodRegenerationDensity = value;
        }

        public float RegenerationTime 
        {
            get => regenerationTime;
            set => regenerationTime = value;
        }
    }
}
