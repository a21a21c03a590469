/*
 * Zenject installer asset that puts the inspector-assigned level settings and level object data
 * into the container as instances, making both available for injection by type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "LevelSettingInstaller", menuName = "Installers/LevelSettingInstaller")]
    public class LevelSettingInstaller : ScriptableObjectInstaller<LevelSettingInstaller>
    {
        [Header("Level settings")][SerializeField] private LevelSettings levelSettings;
        [SerializeField] private LevelObjectData levelObjectData;
        public override void InstallBindings()
        {
            Container.BindInstance(levelSettings);
            Container.BindInstance(levelObjectData);
        }
    }
}
