/*
 * Copies server play counts onto the matching BonusData assets from the holder, then raises
 * OnBonusesLoaded.
 */
using System;

using Valdalia.Meta;

namespace Valdalia
{
    public class BonusLoader : IBonusLoader
    {
        private readonly BonusHolder bonusHolder;

        public event Action OnBonusesLoaded;

        public BonusLoader(BonusHolder bonusHolder)
        {
            this.bonusHolder = bonusHolder;
        }

        public void UpdateBonuses(BonusDTO[] bonusDTOs)
        {
            // A null array returns without raising OnBonusesLoaded, while an empty array still
            // raises it.
            if (bonusDTOs == null) return;
            for (int i = 0, len = bonusDTOs.Length; i < len; i++)
            {
                var bonus = bonusDTOs[i];
                int id = bonus.Id;
                var bonusData = bonusHolder.GetBonusDataById(id);

                // Ids missing from the holder are ignored.
                if (bonusData != null)
                {
                    bonusData.Setup(bonus.LeftPlayCount);
                }
            }

            OnBonusesLoaded?.Invoke();
        }
    }
}
