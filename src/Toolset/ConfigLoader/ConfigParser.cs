/*
 * Thin Newtonsoft.Json wrappers for the config dictionary and its values.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Toolset.ConfigLoader
{
	internal static class ConfigParser
	{
		public static Dictionary<string, object> DeserializeConfig(string config)
		{
			return JsonConvert.DeserializeObject<Dictionary<string, object>>(config);
		}

		public static string SerializeConfig(Dictionary<string, object> configKeyValuesDict, bool isNeedPrettyFormat)
		{
			return JsonConvert.SerializeObject(configKeyValuesDict, isNeedPrettyFormat ? Formatting.Indented : Formatting.None);
		}

		public static object ConvertObject(object value, System.Type type)
		{
			// Re-parses the value's ToString text as JSON of the target type, so a boxed 5 becomes
			// "5" and then an int; a null value throws.
			return JsonConvert.DeserializeObject(value.ToString(), type);
		}
	}
}
