/*
 * Asset that holds the configured BonusData list. Awake builds an id map used by GetBonusDataById,
 * while lookup by popup type scans the array and returns the first match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BonusHolder", menuName = "Settings/Achievements/BonusHolder")]
    public class BonusHolder : ScriptableObject
    {
        [SerializeField]
        [Header("Settings")]
        private BonusData[] bonusesData;

        /// <summary>
        /// Not serialized, so it exists only after Awake has filled it. Add throws if two bonuses
        /// share an Id, and a null array element throws when its Id is read.
        /// </summary>
        private readonly Dictionary<int, BonusData> bonusDataMap = new Dictionary<int, BonusData>();

        private void Awake()
        {
            GenerateBonusMap();
        }

        public BonusData GetBonusDataById(int bonusId)
        {
            // An unknown id returns null instead of throwing, so callers must check.
            if (bonusDataMap.ContainsKey(bonusId))
            {
                return bonusDataMap[bonusId];
            }

            return null;
        }

        /// <summary>
        /// Scans the serialized array rather than the map. It returns the first bonus in array
        /// order with that type, or null if there is none or the array is null.
        /// </summary>
        public BonusData GetBonusDataByShowType(BonusData.ShowPopupType showPopupType)
        {
            if (bonusesData == null)
            {
                return null;
            }

            for (int i = 0, len = bonusesData.Length; i < len; i++)
            {
                var bonusData = bonusesData[i];

                if (bonusData.ShowType == showPopupType)
                {
                    return bonusData;
                }
            }

            return null;
        }

        private void GenerateBonusMap()
        {
            bonusDataMap.Clear();

            if (bonusesData != null && bonusesData.Length > 0)
            {
                foreach (BonusData bonusData in bonusesData)
                {
                    bonusDataMap.Add(bonusData.Id, bonusData);
                }
            }
        }
    }
}
