/*
 * Zenject installer asset for server-side settings: network connection, bullets, effects spawner,
 * achievement pick-ups, drop data, drop spawning and session game counting. Each
 * inspector-assigned asset is bound as a container instance for injection by type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ServerSettingInstaller", menuName = "Installers/ServerSettingInstaller")]
    public class ServerSettingInstaller : ScriptableObjectInstaller<ServerSettingInstaller>
    {
        [Header("Network Connection Settings")] [SerializeField]
        private Settings.NetworkConnectionSettings networkConnectionSettings;

        [Header("Bullets")] [SerializeField] private BulletsSettings bulletsSettings;

        [Header("Effects Spawner Settings")] [SerializeField]
        private EffectsSpawnerSettings effectsSpawnerSettings;

        [Header("Achievement Pick Ups Container")] [SerializeField]
        private AchievementPickUpsContainer achievementPickUpsContainer;

        [Header("Drop data")]  [SerializeField]
        private DropData dropData;
        /// <summary>
        /// This field has no Header, so dropSpawn appears in the inspector under the "Drop data"
        /// caption.
        /// </summary>
        [SerializeField] private DropSpawnSettings dropSpawn;

        [Header("Game count settings")]
        [SerializeField] 
        private Settings.SessionGameCounterSettings sessionGameCounterSettings;
        
        /// <summary>
        /// The bind calls run in a different order from the fields. That does no harm: all seven
        /// fields are bound, each under a distinct type, so order does not change what gets
        /// resolved.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(dropData);
            Container.BindInstance(dropSpawn);
            Container.BindInstance(bulletsSettings);
            Container.BindInstance(effectsSpawnerSettings);
            Container.BindInstance(achievementPickUpsContainer);
            Container.BindInstance(networkConnectionSettings);
            Container.BindInstance(sessionGameCounterSettings);
        }
    }
}
