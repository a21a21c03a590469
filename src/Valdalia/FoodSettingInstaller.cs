/*
 * Zenject installer asset that registers the food quad and food regeneration settings assets,
 * assigned in the inspector, as container instances so that other classes can receive them by
 * injection.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "FoodSettingInstaller", menuName = "Installers/FoodSettingInstaller")]
    public class FoodSettingInstaller : ScriptableObjectInstaller<FoodSettingInstaller>
    {
        [Header("Food Settings")] [SerializeField]
        private FoodQuadSettings foodQuadSettings;

        [SerializeField] private FoodRegenerationSettings foodRegenerationSettings;

        public override void InstallBindings()
        {
            Container.BindInstance(foodQuadSettings);
            Container.BindInstance(foodRegenerationSettings);
        }
    }
}
