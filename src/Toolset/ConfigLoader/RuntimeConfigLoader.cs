/*
 * Writes config into loaded objects: it searches every loaded ScriptableObject, including assets
 * that no scene references, and lets ReflectionUtility set each matched object's TField-marked
 * fields from the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Toolset.ConfigLoader
{
	public class RuntimeConfigLoader : BaseConfigLoader
	{		
		public RuntimeConfigLoader() : base(nameof(RuntimeConfigLoader))
		{
		}

		protected override void SetConfigParamsToSoWithAttribute<TField>(ICollection<ScriptableObject> soWithAttribute, IDictionary<string, object> configDict)
		{
			foreach(var so in soWithAttribute)
			{
				ReflectionUtility.SetConfigParamsToFields<TField>(so, configDict);
			}
		}

		protected override ICollection<ScriptableObject> GetAllScriptableObjects()
		{
			return Resources.FindObjectsOfTypeAll<ScriptableObject>();
		}
	}
}
