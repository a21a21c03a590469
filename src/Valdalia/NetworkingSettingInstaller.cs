/*
 * Zenject installer asset with a single job: binding the network match settings asset from the
 * inspector as an instance, so it can be injected by type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "NetworkingSettingInstaller", menuName = "Installers/NetworkingSettingInstaller")]
    public class NetworkingSettingInstaller : ScriptableObjectInstaller<NetworkingSettingInstaller>
    {
        [Header("Networking settings")] [SerializeField]
        private Settings.NetworkMatchSettings networkMatchSettings;
        
        public override void InstallBindings()
        {
            Container.BindInstance(networkMatchSettings);
        }
    }
}
