/*
 * Answer of MetaServer.LoadUserData; both arrays stay null when the request failed.
 */
namespace Valdalia.Meta
{
    public class UserDataResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public AchievementDTO[] Achievements { get; set; }

        public BonusDTO[] Bonuses { get; set; }
    }
}
