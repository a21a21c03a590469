/*
 * Zenject installer asset that binds the NPC settings and the NPC priority level settings as
 * container instances so that NPC code can have them injected; the asset is created under
 * Installers/NPC.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "NPCSettingInstaller", menuName = "Installers/NPC/NpcSettingInstaller")]
    public class NPCSettingInstaller : ScriptableObjectInstaller<NPCSettingInstaller>
    {
        [Header("NPC settings")] [SerializeField]
        private Settings.NPCSettings npcSettings;

        [SerializeField] private Settings.NpcPriorityLevelsSettings npcPriorityLevelsSettings;

        public override void InstallBindings()
        {
            Container.BindInstance(npcSettings);
            Container.BindInstance(npcPriorityLevelsSettings);
        }
    }
}
