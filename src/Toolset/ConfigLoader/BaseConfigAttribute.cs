/*
 * Attributes for reflection-driven config: ConfigAssetAttribute marks classes whose instances take
 * config, and ConfigFieldAttribute marks fields and carries, through BaseConfigAttribute, the key
 * that names each field's JSON entry.
 */
using System;

namespace Toolset.ConfigLoader
{
    public abstract class BaseConfigAttribute : Attribute
    {
        public string ConfigKey { get; }

        protected BaseConfigAttribute(string configKey) { ConfigKey = configKey; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAssetAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class ConfigFieldAttribute : BaseConfigAttribute
    {
        public ConfigFieldAttribute(string configKeyName) : base(configKeyName) { }
    }
}
