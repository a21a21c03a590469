/*
 * Zenject installer asset that binds the build settings and the meta server settings, both from
 * the Valdalia.Settings namespace, as container instances; each can then be injected by its type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "GeneralSettingsInstaller", menuName = "Installers/GeneralSettingsInstaller")]
    public class GeneralSettingsInstaller : ScriptableObjectInstaller<GeneralSettingsInstaller>
    {
        [Header("Base settings")] [SerializeField]
        private Settings.BuildSettings buildSettings;

        [SerializeField] private Settings.MetaServerSettings metaServerSettings;


        public override void InstallBindings()
        {
            Container.BindInstance(buildSettings);
            Container.BindInstance(metaServerSettings);
        }
    }
}
