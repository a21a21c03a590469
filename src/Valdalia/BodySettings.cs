/*
 * Holds the configured skins and the player name pool. On Awake it turns the skin array into
 * lookup tables keyed by skin id, achievement id and bonus id, plus a list of skins allowed for
 * non-player characters. The id lookups return null for unknown keys and find nothing until Awake
 * has filled the tables. Text accessors keep localization keys and resolve them through
 * LocalizationDataBase on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Valdalia.Localization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Valdalia
{
    public class BodySettings : ScriptableObject
    {
        private const string Tag = nameof(BodySettings);
        private const string DefaultName = "Kitty";
        
        [SerializeField]
        private int numberOfFirstNamesForPlayerRandomization;
        [SerializeField]
        private string[] playerNames;

        [SerializeField] [Header("Achievements")]
        private string achievementCompleteProgressText;
        [SerializeField]
        private string achievementHiddenHeaderText;
        
        [Header("Skins Texts")]
        [SerializeField]
        private string skinProtozoaTextKey;
        [SerializeField]
        private string skinImprovedTextKey;
        [SerializeField]
        private string skinGeneActivatedTextKey;
        [SerializeField]
        private string skinGeneModifiedTextKey;
        
        [SerializeField] [Header("Skins")]
        private SkinData[] playerAchievementSkins;
        
        /// <summary>
        /// Built in Awake from playerAchievementSkins; each table maps a different id to the same
        /// SkinData objects.
        /// </summary>
        private readonly Dictionary<int, SkinData> achievementsMap = new Dictionary<int, SkinData>();
        private readonly Dictionary<int, SkinData> skinsMap = new Dictionary<int, SkinData>();
        private readonly Dictionary<int, SkinData> bonusMap = new Dictionary<int, SkinData>();

        /// <summary>
        /// Skins with IsAvailableForNpc set, rebuilt in Awake.
        /// </summary>
        private List<SkinData> npcSkinDataList;
        
        public int NumberOfFirstNamesForPlayerRandomization => numberOfFirstNamesForPlayerRandomization;
        public string[] PlayerNames => playerNames;

        public string AchievementCompleteProgressText => LocalizationDataBase.Instance.GetValueByKey(achievementCompleteProgressText);
        public string AchievementHiddenHeaderText => LocalizationDataBase.Instance.GetValueByKey(achievementHiddenHeaderText);
        
        /// <summary>
        /// The four builders do not depend on each other; each reads playerAchievementSkins
        /// directly.
        /// </summary>
        private void Awake()
        {
            GenerateAchievementMap();
            GenerateSkinMap();
            GenerateBonusMap();
            GenerateNpcSkinDataList();
        }

        public string GetRandomName()
        {
            string result = string.Empty;

            // Draws from the whole array, without applying
            // numberOfFirstNamesForPlayerRandomization, and falls back to DefaultName when the
            // array is empty.
            if (playerNames.Length > 0)
            {
                result = playerNames.RandomItem();
            }
            else
            {
                result = DefaultName;
            }

            return result;
        }

        public SkinData GetSkinBySkinId(int id)
        {
            if (skinsMap.ContainsKey(id))
            {
                return skinsMap[id];
            }

            return null;
        }
        
        public SkinData GetSkinBySkinIndex(int index)
        {
            // Only the upper bound is checked, so callers must pass a non-negative index; e.g.
            // with 5 skins, an index of 5 or more returns null.
            if (playerAchievementSkins.Length > index)
            {
                return playerAchievementSkins[index];
            }

            return null;
        }

        public SkinData GetSkinByAchievementId(int id)
        {
            if (achievementsMap.ContainsKey(id))
            {
                return achievementsMap[id];
            }

            return null;
        }

        public int GetRandomNpcBodySkinIndex()
        {
            // Returns the chosen skin's SkinId, not its position in the array.
            return npcSkinDataList.RandomItem().SkinId;
        }

        public SkinData GetSkinByBonusId(int id)
        {
            if (bonusMap.ContainsKey(id))
            {
                return bonusMap[id];
            }
            
            return null;
        }

        public int GetSkinsCount()
        {
            if (playerAchievementSkins != null)
            {
                return playerAchievementSkins.Length;
            }

            return 0;
        }
        
        public SkinData[] GetAllSkins()
        {
            return playerAchievementSkins;
        }

        public string GetSkinClassNameByType(SkinClassType skinClassType)
        {
            string key = string.Empty;
            
            switch (skinClassType)
            {
                case SkinClassType.Protozoa:
                    key = skinProtozoaTextKey;
                    break;
                
                case SkinClassType.Improved:
                    key = skinImprovedTextKey;
                    break;
                
                case SkinClassType.GeneActivated:
                    key = skinGeneActivatedTextKey;
                    break;
                
                case SkinClassType.GeneModified:
                    key = skinGeneModifiedTextKey;
                    break;
                
                // A type outside the four cases leaves the key empty before the lookup.
                default:
                    break;
            }

            return LocalizationDataBase.Instance.GetValueByKey(key);
        }

        public void ClearSkinsInfo()
        {
            ResetSkinMaterialsProperties();
        }
        
        private void GenerateAchievementMap()
        {
            achievementsMap.Clear();
            
            if (playerAchievementSkins == null)
            { 
                return;
            }

            for (int i = 0, length = playerAchievementSkins.Length; i < length; i++)
            {
                SkinData skin = playerAchievementSkins[i];
                // Null entries and skins that need no achievement are skipped; Dictionary.Add
                // throws on a repeated AchievementId, so those ids must be unique.
                if (skin != null && skin.IsNeedAchievement)
                {
                    achievementsMap.Add(skin.AchievementId, skin);
                }
            }
        }

        private void GenerateSkinMap()
        {
            skinsMap.Clear();
            
            if (playerAchievementSkins == null)
            {
                return;
            }

            for (int i = 0, length = playerAchievementSkins.Length; i < length; i++)
            {
                SkinData skin = playerAchievementSkins[i];
                // Entries must be non-null here, since SkinId is read without a check.
                int skinId = skin.SkinId;
                
                if (!skinsMap.ContainsKey(skinId))
                {
                    skinsMap.Add(skinId, skin);
                }
                else
                {
                    // The first duplicate SkinId is logged and ends the build, leaving the later
                    // skins out; e.g. ids 1, 2, 2, 3 map only 1 and 2.
                    GameLogger.Error($"{Tag} SkinId <{skinId}> already existed! Check skins again!");
                    return;
                }
            }
        }
        
        private void GenerateBonusMap()
        {
            bonusMap.Clear();
            
            if (playerAchievementSkins == null)
            {
                return;
            }

            for (int i = 0, length = playerAchievementSkins.Length; i < length; i++)
            {
                SkinData bonusSkin = playerAchievementSkins[i];
                // A BonusId of -1 means no bonus; any other id must be unique, as Add throws on a
                // repeat.
                if (bonusSkin != null && bonusSkin.BonusId != -1)
                {
                    bonusMap.Add(bonusSkin.BonusId, bonusSkin);
                }
            }
        }

        private void GenerateNpcSkinDataList()
        {
            npcSkinDataList?.Clear();
            // Replaces the list with a new one on each call, keeping array order.
            npcSkinDataList = playerAchievementSkins.Where(s => s.IsAvailableForNpc).ToList();
        }
        
        private void ResetSkinMaterialsProperties()
        {
            // Calls ResetSkin on every entry; ClearSkinsInfo is the public route to this.
            foreach (var skin in playerAchievementSkins)
            {
                skin.ResetSkin();
            }
        }
    }
}
