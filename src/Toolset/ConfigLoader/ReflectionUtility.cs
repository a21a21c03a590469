using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Toolset.ConfigLoader
{
	internal static class ReflectionUtility
	{
		private const string Tag = "ReflectionUtility";
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Config key to current value of every marked field of the marked assets. With several assets
		/// sharing a key, the last one wins.
		/// </summary>
		public static Dictionary<string, object> GetConfigParamsDictionary<TAsset, TField>(ICollection<ScriptableObject> scriptableObjects)
			where TAsset : Attribute where TField : BaseConfigAttribute
		{
			var soWithAttribute = GetScriptableObjectsWithAttribute<TAsset>(scriptableObjects);
			if (soWithAttribute == null)
			{
				return null;
			}

			var configParams = new Dictionary<string, object>();
			foreach (var so in soWithAttribute)
			{
				foreach (var (field, attribute) in GetConfigFields<TField>(so.GetType()))
				{
					configParams[attribute.ConfigKey] = field.GetValue(so);
				}
			}

			return configParams;
		}

		public static ICollection<ScriptableObject> GetScriptableObjectsWithAttribute<TAsset>(ICollection<ScriptableObject> scriptableObjects)
			where TAsset : Attribute
		{
			return scriptableObjects?.Where(so => so != null && so.GetType().IsDefined(typeof(TAsset), true)).ToList();
		}

		/// <summary>
		/// Writes each config value whose key a marked field carries, converted to the field's type. A value that
		/// cannot be converted is logged and leaves its field as it was.
		/// </summary>
		public static void SetConfigParamsToFields<TField>(ScriptableObject so, IDictionary<string, object> configDict)
			where TField : BaseConfigAttribute
		{
			foreach (var (field, attribute) in GetConfigFields<TField>(so.GetType()))
			{
				if (!configDict.TryGetValue(attribute.ConfigKey, out var value))
				{
					continue;
				}

				try
				{
					field.SetValue(so, field.FieldType.IsInstanceOfType(value) ? value : ConfigParser.ConvertObject(value, field.FieldType));
				}
				catch (Exception e)
				{
					GameLogger.Error($"{Tag}, Can't set <{value}> to {so.GetType().Name}.{field.Name} by key <{attribute.ConfigKey}>: {e.Message}");
				}
			}
		}

		private static IEnumerable<(FieldInfo, TField)> GetConfigFields<TField>(Type type) where TField : BaseConfigAttribute
		{
			for (; type != null && type != typeof(ScriptableObject); type = type.BaseType)
			{
				foreach (var field in type.GetFields(InstanceFields))
				{
					var attribute = field.GetCustomAttribute<TField>();
					if (attribute != null)
					{
						yield return (field, attribute);
					}
				}
			}
		}
	}
}
