/*
 * Registers client-side service configuration: the notification settings referenced on this asset
 * are bound as one instance for injection into whatever requests them.
 */
using Valdalia.MobileNotifications;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ClientServicesInstaller", menuName = "Installers/ClientServicesInstaller")]
    public class ClientServicesInstaller : ScriptableObjectInstaller<ClientServicesInstaller>
    {
        [SerializeField]
        private NotificationSystemSettings notificationSystemSettings;

        public override void InstallBindings()
        {
            Container.BindInstance<NotificationSystemSettings>(notificationSystemSettings);
        }
    }
}
