/*
 * Editor-configured asset that maps pick-up object data to achievement enum numbers. OnValidate
 * first resizes the serialized array to one entry per AchievementPickUpEnum value, then rebuilds a
 * lookup from each assigned data Id to its entry. Awake rebuilds the lookup when the asset loads,
 * because the dictionary is not serialized. Both levels of an entry point at the same entry, so
 * either level yields the same number. A data Id may appear only once: a repeat is logged and its
 * slot is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bolt.Utils;


namespace Valdalia
{
    [CreateAssetMenu(fileName = "AchievementPickUpsContainer", menuName = "Settings/Achievements/AchievementPickUpsContainer")]
    public class AchievementPickUpsContainer : ScriptableObject
    {
        private const string Tag = "AchievementPickUpsContainer";

        [SerializeField]
        private AchievementPickUpObject[] achievementPickUpObjects;

        /// <summary>
        /// Keyed by BaseObjectData.Id and filled only by UpdateDictionary.
        /// </summary>
        private Dictionary<int, AchievementPickUpObject> pickUpObjectMap = new Dictionary<int, AchievementPickUpObject>();

        private void Awake()
        {
            UpdateDictionary();
        }

        private void OnValidate()
        {
            GenerateObjects();
            UpdateDictionary();
        }

        /// <summary>
        /// Returns the enum number of the entry that holds this data at either level, or -1 when
        /// the Id is not mapped. GameStatistics skips recording on -1.
        /// </summary>
        public int GetPickUpDataIndexNumber(BaseObjectData pickUpData)
        {
            if (pickUpObjectMap.ContainsKey(pickUpData.Id))
            {
                return pickUpObjectMap[pickUpData.Id].PickUpNumber;
            }
            else
            {
                return -1;
            }
        }

        public int GetPickUpDataCount()
        {
            return achievementPickUpObjects.Length;
        }

        private void UpdateDictionary()
        {
            if (achievementPickUpObjects != null)
            {
                pickUpObjectMap.Clear();

                // Levels are added in array order, so when two slots share an Id the earlier one
                // wins and the later slot is set to null.
                for (int i = 0, length = achievementPickUpObjects.Length; i < length; i++)
                {
                    var pickUpObject = achievementPickUpObjects[i];

                    if (!AddPickUpDataToDict(pickUpObject.PickUpDataLvl1, pickUpObject))
                    {
                        pickUpObject.SetPickUpDataLvl1(null);
                    }

                    if (!AddPickUpDataToDict(pickUpObject.PickUpDataLvl2, pickUpObject))
                    {
                        pickUpObject.SetPickUpDataLvl2(null);
                    }
                }
            }
        }

        /// <summary>
        /// Return true if BaseObjectData was add to dictionary
        /// </summary>
        private bool AddPickUpDataToDict(BaseObjectData pickUpData, AchievementPickUpObject pickUpObject)
        {
            if (pickUpData != null)
            {
                if (!pickUpObjectMap.ContainsKey(pickUpData.Id))
                {
                    pickUpObjectMap.Add(pickUpData.Id, pickUpObject);
                    return true;
                }
                else
                {
                    GameLogger.Error(Tag + " You are trying to add BaseObjectData <" + pickUpData + "> which already exist in this list!");
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds only when the array is missing or its length differs from the enum count.
        /// Entries are recreated in Enum.GetValues order, and assigned data is copied across by
        /// position. Example: going from 2 to 3 enum values keeps slots 0 and 1 and leaves slot 2
        /// empty; going from 3 to 2 drops slot 2.
        /// </summary>
        private void GenerateObjects()
        {
            Array values = Enum.GetValues(typeof(AchievementPickUpEnum));
            var valuesCount = values.Length;

            if (achievementPickUpObjects == null || achievementPickUpObjects.Length != valuesCount)
            {
                var oldPickUpDataArray = achievementPickUpObjects.CloneArray();
                achievementPickUpObjects = new AchievementPickUpObject[valuesCount];

                for (var i = 0; i < valuesCount; i++)
                {
                    achievementPickUpObjects[i] = new AchievementPickUpObject((AchievementPickUpEnum)values.GetValue(i));
                }

                if (oldPickUpDataArray != null)
                {
                    for (int i = 0, length = Math.Min(oldPickUpDataArray.Length, valuesCount); i < length; i++)
                    {
                        var newObject = achievementPickUpObjects[i];
                        var oldObject = oldPickUpDataArray[i];
                        newObject.SetPickUpDataLvl1(oldObject.PickUpDataLvl1);
                        newObject.SetPickUpDataLvl2(oldObject.PickUpDataLvl2);
                    }
                }
            }
        }
    }
}
