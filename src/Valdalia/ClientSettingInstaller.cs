/*
 * Zenject installer asset that holds references to client-side settings and data assets chosen in
 * the inspector. InstallBindings registers each one as an instance in the container, so consumers
 * receive them by type through injection.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ClientSettingInstaller", menuName = "Installers/ClientSettingInstaller")]
    public class ClientSettingInstaller : ScriptableObjectInstaller<ClientSettingInstaller>
    {
        /// <summary>
        /// Header attributes only label groups in the inspector; they have no effect on binding.
        /// </summary>
        [Header("Player settings")][SerializeField] private SavedPlayerData savedPlayerData;

        [Header("Effects Pool Settings")][SerializeField]
        private EffectsPoolSettings effectsPoolSettings;

        [Header("PickUps animation settings")][SerializeField]
        private PickUpAnimationSettings pickUpAnimationSettings;

        [Header("Drop Animation Settings")][SerializeField]
        private DropAnimationSettings dropAnimationSettings;

        [Header("Effects Vfx Settings")][SerializeField]
        private EffectsVfxSettings effectsVfxSettings;

        [Header("Audio settings")][SerializeField]
        private AudioSettings audioSettings;

        [Header("Input settings")][SerializeField]
        private InputSettings inputSettings;

        [Header("Top Players Leaderboard Info")][SerializeField]
        private TopPlayersLeaderboardInfo topPlayersLeaderboardInfo;

        [Header("Drop Client Asset")] [SerializeField]
        private DropClientAsset dropSettings;

        [Header("Pick Up Destroy Animation Settings")] [SerializeField]
        private Settings.PickUpDestroyAnimationSettings pickUpDestroyAnimationSettings;

        [Header("Player Body Animation Settings")] [SerializeField]
        private Settings.PlayerBodyAnimationSettings playerBodyAnimationSettings;
        
        [Header("Achievement Holder")] [SerializeField]
        private AchievementHolder achievementHolder;
        
        [Header("Bonus Holder")] [SerializeField]
        private BonusHolder bonusHolder;

        /// <summary>
        /// Each of the thirteen fields has exactly one bind call. A new field becomes injectable
        /// only after a matching call is added here, and resolution goes by the field's type, not
        /// its name.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(savedPlayerData);
            Container.BindInstance(audioSettings);
            Container.BindInstance(inputSettings);
            Container.BindInstance(topPlayersLeaderboardInfo);
            Container.BindInstance(effectsPoolSettings);
            // BindInstances accepts any number of instances; here it registers just this one.
            Container.BindInstances(pickUpAnimationSettings);
            Container.BindInstance(dropAnimationSettings);
            Container.BindInstance(effectsVfxSettings);
            Container.BindInstance(dropSettings);
            Container.BindInstance(pickUpDestroyAnimationSettings);
            Container.BindInstance(playerBodyAnimationSettings);
            Container.BindInstance(achievementHolder);
            Container.BindInstance(bonusHolder);
        }
    }
}
