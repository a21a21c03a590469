/*
 * Says whether a skin is available and which achievement or bonus is tied to it.
 */
namespace Valdalia.Skin
{
    public interface ISkinLockHelper
    {
        bool IsSkinAvailable(SkinData data);
        
        AchievementData GetAchievement(SkinData data);

        BonusData GetBonus(SkinData data);
    }
}
