/*
 * Config asset exposing a single release flag. ConfigField tags the field with the name
 * BuildSettingsIsRelease, and IsRelease reads false until the flag is set.
 */
using Toolset.ConfigLoader;
using UnityEngine;

namespace Valdalia.Settings
{
	[CreateAssetMenu(fileName = "BuildSettings", menuName = "Settings/BuildSettings")]
	[ConfigAsset]
	public class BuildSettings : ScriptableObject
	{
		[SerializeField]
		[Header("General settings")]
		[ConfigField("BuildSettingsIsRelease")]
		private bool isRelease;

		public bool IsRelease => isRelease;
	}
}
