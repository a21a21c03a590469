/*
 * Binds the bush settings referenced on this installer asset as an instance, with the bound type
 * taken from the field, so consumers receive that configured object.
 */
using UnityEngine;
using Zenject;
using Valdalia.Settings;

namespace Valdalia
{
	[CreateAssetMenu(fileName = "BushSettingInstaller", menuName = "Installers/BushSettingInstaller")]
	public class BushSettingInstaller : ScriptableObjectInstaller<BushSettingInstaller>
	{
		[Header("Bush Settings")] 
		[SerializeField] 
		private BushSettings bushSettings;

		public override void InstallBindings()
		{
			Container.BindInstance(bushSettings);
        }
	}
}
