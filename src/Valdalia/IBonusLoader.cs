/*
 * Takes bonus DTOs and signals once bonuses are loaded.
 */
using System;
using Valdalia.Meta;

namespace Valdalia
{
    public interface IBonusLoader
    {
        event Action OnBonusesLoaded;

        void UpdateBonuses(BonusDTO[] bonusDTOs);
    }
}
