/*
 * Loader that supplies an empty object list and applies nothing, so SetConfig still parses the
 * JSON and logs completion but changes no object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Toolset.ConfigLoader
{
	public class EditorConfigLoader : BaseConfigLoader
	{		
		public EditorConfigLoader() : base(nameof(EditorConfigLoader))
		{			
		}

		protected override void SetConfigParamsToSoWithAttribute<TField>(ICollection<ScriptableObject> soWithAttribute, IDictionary<string, object> configDict)
		{
		}

		protected override ICollection<ScriptableObject> GetAllScriptableObjects()
		{
			return new List<ScriptableObject>(); 
		}
	}
}
