/*
 * Moves config values between JSON text and ScriptableObjects found by reflection, and leaves the
 * object search and the writing of values to subclasses. SetConfig parses the JSON into a
 * key-to-value dictionary, picks the objects whose class bears TAsset and hands both to
 * SetConfigParamsToSoWithAttribute. GetConfig goes the other way: it collects TField-marked values
 * into a dictionary and serializes it. Tag prefixes every log message so the subclass in use can
 * be told apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Toolset.ConfigLoader
{
    public abstract class BaseConfigLoader : IConfigLoader
    {
        private readonly string Tag;
        
        protected BaseConfigLoader(string tag) { Tag = tag; }
        
        public void SetConfig<TAsset, TField>(string jsonConfig) where TAsset : System.Attribute where TField : BaseConfigAttribute
        {
            Dictionary<string, object> jsonDict;
            try
            {
                jsonDict = ConfigParser.DeserializeConfig(jsonConfig);
            }
            catch
            {
                Debug.LogError($"{Tag}, Can't deserialize json <{jsonConfig}>!");
                return;
            }
            
            SetConfigParams<TAsset, TField>(jsonDict);
        }

        public string GetConfig<TAsset, TField>(bool isNeedPrettyFormat = true) where TAsset : System.Attribute where TField : BaseConfigAttribute
        {
            var configParams = ReflectionUtility.GetConfigParamsDictionary<TAsset, TField>(GetAllScriptableObjects());

            // A null from ReflectionUtility makes GetConfig return null, while a serialization
            // failure below returns an empty string, so callers can tell the two apart.
            if (configParams != null)
            {
                string config = string.Empty;
                
                try
                {
                    config = ConfigParser.SerializeConfig(configParams, isNeedPrettyFormat);
                }
                catch (Exception e)
                {
                    Debug.LogError($"{Tag}, Can't serialize all fields with attribute. Exception message <{e.Message}>");
                }

                return config;
            }

            return null;
        }
        
        private void SetConfigParams<TAsset, TField>(Dictionary<string, object> jsonDict) where TAsset : System.Attribute where TField : BaseConfigAttribute
        {           
            var soWithAttribute = ReflectionUtility.GetScriptableObjectsWithAttribute<TAsset>(GetAllScriptableObjects());

            if (soWithAttribute != null)
            {
                SetConfigParamsToSoWithAttribute<TField>(soWithAttribute, jsonDict);            
                Debug.Log($"{Tag}, Set Config Params Completed!");
            }
        }
        
        protected abstract void SetConfigParamsToSoWithAttribute<TField>(ICollection<ScriptableObject> soWithAttribute, IDictionary<string, object> configDict) where TField : BaseConfigAttribute; 
        
        protected abstract ICollection<ScriptableObject> GetAllScriptableObjects();                
    }
}
