/*
 * Keeps a social id and name both in memory and in PlayerPrefs, loading both when constructed.
 * ResetSocialData stores empty strings, which IsSocialDataSet reports as unset.
 */
using UnityEngine;

namespace Valdalia
{
    public class SocialDataHolder 
    {
        public string Id { get; private set; }
        public string Name { get; private set; }

        public SocialDataHolder()
        {
            Id = PlayerPrefs.GetString("SocialIdKey");
            Name = PlayerPrefs.GetString("SocialNameKey");
        }

        public void SetSocialData(string id, string name)
        {
            Id = id;
            Name = name;
            PlayerPrefs.SetString("SocialIdKey",id);
            PlayerPrefs.SetString("SocialNameKey", Name);
        }

        public void ResetSocialData()
        {
            SetSocialData(string.Empty, string.Empty);
        }

        public bool IsSocialDataSet()
        {
            // Both values must be non-empty for the data to count as set.
            bool hasSocialName = !string.IsNullOrEmpty(Name);
            bool hasId = !string.IsNullOrEmpty(Id);
            return hasSocialName && hasId;
        }
    }
}
