/*
 * Element of UserDataResponse.Bonuses: a bonus id and its remaining play count.
 */
namespace Valdalia.Meta
{
    public class BonusDTO
    {
        public int Id { get; set; }

        public int LeftPlayCount { get; set; }
    }
}
