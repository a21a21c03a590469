/*
 * Settings asset that exposes drop spawn properties through read-only accessors. Both editor
 * validation and the server-side setter run the properties' validation, so the alert time is
 * clamped before it is used.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "DropSpawnSettings", menuName = "Settings/Drop/DropSpawnSettings")]
    public class DropSpawnSettings : ScriptableObject
    {
        [SerializeField]
        [Header("Default parametrs can be changed in runtime")]
        private DropSpawnProperties dropSpawnProperties;
        
        public float DropRadius => dropSpawnProperties.DropRadius;

        public float DropSpawnDelay => dropSpawnProperties.DropSpawnDelay;

        public float DropSpawnMaxAdditionalTime => dropSpawnProperties.DropSpawnMaxAdditionalTime;

        public float DropAlertTime => dropSpawnProperties.DropAlertTime;
        
        private void OnValidate()
        {
            dropSpawnProperties.OnValidate();
        }

        /// <summary>
        /// The parameter hides the field, so validation runs on the incoming object, possibly
        /// clamping its alert time, before it replaces the current properties.
        /// </summary>
        public void SetDataServer(DropSpawnProperties dropSpawnProperties)
        {
            dropSpawnProperties.OnValidate();

            this.dropSpawnProperties = dropSpawnProperties;
        }
    }
}
