/*
 * Element of UserDataResponse.Achievements: an id, current progress toward a target, and enabled
 * and hidden flags.
 */
namespace Valdalia.Meta
{
    public class AchievementDTO
    {
        public int Id { get; set; }

        public int CurrentProgress { get; set; }

        public int TargetProgress { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsHidden { get; set; }
    }
}
