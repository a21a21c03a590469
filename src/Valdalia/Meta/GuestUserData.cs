/*
 * Answer of MetaServer.GenerateGuestUserData: the generated user uid and user name.
 */
namespace Valdalia.Meta
{
    public class GuestUserData : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public string UserUid { get; set; }

        public string UserName { get; set; }
    }
}
