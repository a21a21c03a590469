/*
 * Immutable identity of a user. Id is the key that PlayersContainer stores players under.
 */
namespace Valdalia
{
    public struct UserData
    {
        public UserData(int userid, int skinId, string userUID, string name)
        {
            Id = userid;
            SkinId = skinId;
            Name = name;
            UserUID = userUID;
        }

        public int Id { get; }
        public int SkinId { get; }
        public string UserUID { get; }
        public string Name { get; }
    }
}
