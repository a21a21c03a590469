/*
 * Zenject installer asset whose only binding registers the trap settings asset from
 * Valdalia.Settings as a container instance for injection.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "TrapSettingInstaller", menuName = "Installers/TrapSettingInstaller")]
    public class TrapSettingInstaller : ScriptableObjectInstaller<TrapSettingInstaller>
    {
        [Header("Trap Settings")][SerializeField] private Settings.TrapSettings trapSettings;
        public override void InstallBindings()
        {
            Container.BindInstance(trapSettings);
        }
    }
}
