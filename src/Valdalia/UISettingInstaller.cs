/*
 * Zenject installer asset that gathers the UI settings assets as inspector references: view, popup
 * and pushup, tutorial pointers, screens, markers, loading and damage signalization.
 * InstallBindings then binds each one as a container instance, so UI classes receive them by type.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "UISettingInstaller", menuName = "Installers/UISettingInstaller")]
    public class UISettingInstaller : ScriptableObjectInstaller<UISettingInstaller>
    {
        /// <summary>
        /// popupSettings and pushupSettings have no Header of their own, so they appear in the
        /// inspector under the "View settings" caption.
        /// </summary>
        [Header("View settings")] [SerializeField]
        private UISettings uiSetting;

        /// <summary>
        /// Types are written fully qualified because three namespaces hold settings:
        /// Valdalia.Settings, Valdalia.UI.Settings and Valdalia.UI.Popup.Settings. A bare
        /// Settings.X inside namespace Valdalia would be looked up in Valdalia.Settings first.
        /// </summary>
        [SerializeField] private Valdalia.UI.Popup.Settings.PopupSettings popupSettings;
        /// <summary>
        /// PushupSettings here and PushupTextSettings further down are different types in different
        /// namespaces, so both can be bound without clashing.
        /// </summary>
        [SerializeField] private Valdalia.Settings.PushupSettings pushupSettings;

        [Header("UI pointers Settings")]
        [SerializeField]
        private Valdalia.Settings.UITutorialPointersSettings uiTutorialPointersSettings;

        [Header("Launching View Settings")] [SerializeField]
        private LaunchingViewSettings launchingViewSettings;

        [Header("Prefabs Data Containers")] [SerializeField]
        private UIPrefabsDataContainer prefabsDataContainer;

        [Header("Loading Tutorials Settings")] [SerializeField]
        private Valdalia.Settings.LoadingTutorialsSettings loadingTutorialsSettings;

        [Header("Item Changer View Settings")] [SerializeField]
        private ItemChangerViewSettings itemChangerViewSettings;

        [Header("Effect Pictograms Settings")] [SerializeField]
        private EffectPictogramsSettings effectPictogramsSettings;
        
        [Header("UI Build Version Popup Settings")]
        [SerializeField] 
        private Valdalia.Settings.UIBuildVersionPopupSettings uiBuildVersionPopupSettings;
        [Header("BR Lobby Screen View Settings")]
        [SerializeField]
        private Valdalia.Settings.BRLobbyScreenViewSettings brLobbyScreenViewSettings;

        [Header("Wiki Screen View Settings")]
        [SerializeField] 
        private Valdalia.Settings.WikiScreenViewSettings wikiScreenViewSettings;
        /// <summary>
        /// Screen settings are split across namespaces: wiki, BR lobby and game screen live in
        /// Valdalia.Settings, while skin library, start menu, top players, settings, exit and
        /// loading screens live in Valdalia.UI.Settings.
        /// </summary>
        [Header("Skin Library Screen Settings")]
        [SerializeField] 
        private Valdalia.UI.Settings.SkinLibraryScreenSettings skinLibraryScreenSettings;
        [Header("Game Screen View Settings")]
        [SerializeField] 
        private Valdalia.Settings.GameScreenViewSettings gameScreenViewSettings;
        [Header("Popup Text Settings")]
        [SerializeField] 
        private Valdalia.UI.Popup.Settings.PopupTextSettings popupTextSettings;

        [Header("Start Menu Screen Settings")] [SerializeField]
        private Valdalia.UI.Settings.StartMenuScreenSettings startMenuScreenSettings;

        [Header("Post Game Popup Settings")] [SerializeField]
        private Valdalia.UI.Popup.Settings.PostGamePopupSettings postGamePopupSettings;

        /// <summary>
        /// The field name drops the "Top" of its type. Injection goes by type, so consumers are
        /// unaffected, but renaming this serialized field would lose the reference stored in the
        /// asset unless FormerlySerializedAs keeps the old name.
        /// </summary>
        [Header("Top Players Screen Settings")] [SerializeField]
        private Valdalia.UI.Settings.TopPlayersScreenSettings playersScreenSettings;

        [Header("Settings Screen Settings")][SerializeField] 
        private Valdalia.UI.Settings.SettingsScreenSettings settingsScreenSettings;

        [Header("Exit Screen Settings")] [SerializeField]
        private Valdalia.UI.Settings.ExitScreenSettings exitScreenSettings;

        [Header("Pushup Text Settings")] [SerializeField]
        private Valdalia.UI.Settings.PushupTextSettings pushupTextSettings;

        [Header("Item Marker Settings")] [SerializeField]
        private Valdalia.UI.Settings.ItemMarkerSettings itemMarkerSettings;

        [Header("Loading Screen View Settings")] [SerializeField]
        private Valdalia.UI.Settings.LoadingScreenViewSettings loadingScreenViewSettings;

        /// <summary>
        /// Here too the field and type names differ; binding and injection still match on
        /// PlayerDamageSignalizationSystemSettings.
        /// </summary>
        [Header("Player Damage Signalization System Settings")] [SerializeField]
        private Valdalia.UI.Settings.PlayerDamageSignalizationSystemSettings damageSignalizationSystemSettings;

        [Header("Skin Bonus Popup View Settings")] [SerializeField]
        private Valdalia.UI.Popup.Settings.SkinBonusPopupViewSettings skinBonusPopupViewSettings;
        
        /// <summary>
        /// All 25 fields get one BindInstance each, in field order. A field added above cannot be
        /// injected until a matching call is added here, and two fields of the same type would
        /// create two bindings for that type.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(uiSetting);
            Container.BindInstance(popupSettings);
            Container.BindInstance(pushupSettings);
            Container.BindInstance(uiTutorialPointersSettings);
            Container.BindInstance(launchingViewSettings);
            Container.BindInstance(prefabsDataContainer);
            Container.BindInstance(loadingTutorialsSettings);
            Container.BindInstance(itemChangerViewSettings);
            Container.BindInstance(effectPictogramsSettings);
            Container.BindInstance(uiBuildVersionPopupSettings);
            Container.BindInstance(brLobbyScreenViewSettings);
            Container.BindInstance(wikiScreenViewSettings);
            Container.BindInstance(skinLibraryScreenSettings);
            Container.BindInstance(gameScreenViewSettings);
            Container.BindInstance(popupTextSettings);
            Container.BindInstance(startMenuScreenSettings);
            Container.BindInstance(postGamePopupSettings);
            Container.BindInstance(playersScreenSettings);
            Container.BindInstance(settingsScreenSettings);
            Container.BindInstance(exitScreenSettings);
            Container.BindInstance(pushupTextSettings);
            Container.BindInstance(itemMarkerSettings);
            Container.BindInstance(loadingScreenViewSettings);
            Container.BindInstance(damageSignalizationSystemSettings);
            Container.BindInstance(skinBonusPopupViewSettings);
        }
    }
}
