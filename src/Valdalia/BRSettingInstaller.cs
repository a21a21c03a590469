/*
 * Exposes battle royale configuration to Zenject. An asset created from the editor menu holds four
 * serialized settings references and binds each one as an instance of its own type.
 */
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
	[CreateAssetMenu(fileName = "BRSettingInstaller", menuName = "Installers/BRSettingInstaller")]
	public class BRSettingInstaller : ScriptableObjectInstaller<BRSettingInstaller>
	{
		[SerializeField, Header("Battle Royale settings")] 
		private BRZoneSettings brZoneSettings;

		[SerializeField]
		private BRStagesSetting brStagesSetting;

		[SerializeField]
		private BRMatchSettings brMatchSettings;

		[Header("Imitation Players Connection Settings"), SerializeField]
		private BRImitationPlayersConnectionSettings imitationPlayersConnectionSettings;

		public override void InstallBindings()
		{
			// BindInstance hands out the referenced object itself, so every injection point shares
			// the values edited on this asset.
			Container.BindInstance<BRZoneSettings>(brZoneSettings);
			Container.BindInstance<BRStagesSetting>(brStagesSetting);
			Container.BindInstance<BRMatchSettings>(brMatchSettings);
			Container.BindInstance<BRImitationPlayersConnectionSettings>(imitationPlayersConnectionSettings);
		}
	}
}
