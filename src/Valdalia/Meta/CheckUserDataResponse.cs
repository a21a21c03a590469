/*
 * Answer of MetaServer.CheckUserData: overall success, plus separate results for the achievement
 * id, the bonus and the name.
 */
namespace Valdalia.Meta
{
    public class CheckUserDataResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public bool IsAchievementIdValid { get; set; }

        public bool IsBonusActive { get; set; }

        public bool IsNameValid { get; set; }
    }
}
