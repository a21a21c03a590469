/*
 * Serializable timing and area settings for spawning drops. Validation keeps the alert time no
 * larger than the base spawn delay, clamping it and logging a warning when it is larger.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [Serializable]
    public class DropSpawnProperties
    {
        [Header("Delay between drop spawn")]
        [SerializeField]
        private float dropSpawnDelay = 15;
        
        [Header("Maximum extra time for 'DropSpawnDelay'")]
        [SerializeField]
        private float dropSpawnMaxAdditionalTime = 15;
        
        [Header("Alert time for players drop countdown")]
        [SerializeField]
        private float dropAlertTime = 10;
        
        [Header("Drop spawn zone radius")]
        [SerializeField]
        private float dropRadius = 10;

        public float DropRadius => dropRadius;

        public float DropSpawnDelay => dropSpawnDelay;

        public float DropSpawnMaxAdditionalTime => dropSpawnMaxAdditionalTime;

        public float DropAlertTime => dropAlertTime;

        public void OnValidate()
        {
            CheckAlertTime();
        }

        /// <summary>
        /// Example: alert 20 with delay 15 is clamped to 15 and a warning is logged; alert 10 is
        /// left as it is.
        /// </summary>
        private void CheckAlertTime()
        {
            if (dropAlertTime > dropSpawnDelay)
            {
                dropAlertTime = dropSpawnDelay;
                Debug.LogWarning($"{nameof(DropSpawnProperties)}: 'DropAllertTime' must be lower than 'DropSpawnDelay'");
            }
        }
    }
}
