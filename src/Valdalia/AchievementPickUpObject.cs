/*
 * Serializable pairing of one AchievementPickUpEnum value with up to two BaseObjectData assets,
 * one per level. AchievementPickUpsContainer builds one per enum value and may set a level slot to
 * null when its data repeats an earlier slot.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [Serializable]
    public class AchievementPickUpObject 
    {
        [SerializeField]
        private AchievementPickUpEnum pickUpName;

        [SerializeField]
        private BaseObjectData pickUpDataLvl1;
        [SerializeField]
        private BaseObjectData pickUpDataLvl2;

        public BaseObjectData PickUpDataLvl1 => pickUpDataLvl1;
        public BaseObjectData PickUpDataLvl2 => pickUpDataLvl2;

        /// <summary>
        /// The enum's integer value, reported as the index number for the data at either level.
        /// </summary>
        public int PickUpNumber => (int)pickUpName;

        public AchievementPickUpObject(AchievementPickUpEnum enumValue)
        {
            pickUpName = enumValue;
        }

        public void SetPickUpDataLvl1(BaseObjectData pickUpDataLvl1)
        {
            this.pickUpDataLvl1 = pickUpDataLvl1;
        }

        public void SetPickUpDataLvl2(BaseObjectData pickUpDataLvl2)
        {
            this.pickUpDataLvl2 = pickUpDataLvl2;
        }
    }
}
