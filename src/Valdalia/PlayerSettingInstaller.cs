/*
 * Zenject installer asset that registers the player, body, physics and game camera settings assets
 * as container instances, making each one injectable by its type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PlayerSettingInstaller", menuName = "Installers/PlayerSettingInstaller")]
    public class PlayerSettingInstaller : ScriptableObjectInstaller<PlayerSettingInstaller>
    {
        [Header("Player Settings")] [SerializeField]
        private PlayerSettings playerSettings;

        [SerializeField] private BodySettings bodySettings;

        [Header("Physics settings")][SerializeField] private PhysicsSettings physicsSettings;

        [Header("Camera settings")] [SerializeField]
        private GameCameraSettings gameCameraSettings;

        /// <summary>
        /// All four fields are bound here. A settings field added to this asset cannot be injected
        /// until it gets its own BindInstance call.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(playerSettings);
            Container.BindInstance(bodySettings);
            Container.BindInstance(physicsSettings);
            Container.BindInstance(gameCameraSettings);
        }
    }
}
