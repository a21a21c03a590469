/*
 * Carries a connecting user's identity and chosen skin to the server as Bolt's connect token. The
 * server reads UserUID and SkinId from it, and may replace CensoredName when the meta server
 * rejects the name.
 */
using Bolt;
using UdpKit;

namespace Valdalia
{
    public class UserToken : IProtocolToken
    {
        public string CensoredName { get; private set; }
        public string UserName { get; private set; }
        public int SkinId { get; private set; }
        public int UserId { get; private set; }
        public string UserUID { get; private set; }

        /// <summary>
        /// SkinId is packed in 6 bits and UserId in 5, so only values that fit those widths return
        /// unchanged after Read.
        /// </summary>
        private const int SkinIdBitLength = 6;
        private const int UserIdBitLength = 5;

        public UserToken()
        {
            CensoredName = "";
            UserName = "";
            SkinId = 0;
            UserId = 0;
            UserUID = string.Empty;
        }

        /// <summary>
        /// The censored name starts equal to the real name until the server replaces it.
        /// </summary>
        public UserToken(string userName, int skinId, int userId, string userUID)
        {
            CensoredName = userName;
            UserName = userName;
            SkinId = skinId;
            UserId = userId;
            UserUID = userUID;
        }

        public void SetCensoredName(string censoredName)
        {
            CensoredName = censoredName;
        }

        public void SetUserName(string userName)
        {
            UserName = userName;
        }

        public void SetUserId(int id)
        {
            UserId = id;
        }

        /// <summary>
        /// Field order and bit widths must match Write exactly, or every later field is misread.
        /// </summary>
        public void Read(UdpKit.UdpPacket packet)
        {
            CensoredName = packet.ReadString();
            UserName = packet.ReadString();
            SkinId = packet.ReadInt(SkinIdBitLength);
            UserId = packet.ReadInt(UserIdBitLength);
            UserUID = packet.ReadString();
        }

        public void Write(UdpKit.UdpPacket packet)
        {
            packet.WriteString(CensoredName);
            packet.WriteString(UserName);
            packet.WriteInt(SkinId, SkinIdBitLength);
            packet.WriteInt(UserId, UserIdBitLength);
            packet.WriteString(UserUID);
        }

        public override string ToString()
        {
            return $"UserToken CensoredName <{CensoredName}>, UserName <{UserName}>, SkinId <{SkinId}>, Id <{UserId}>, UserUID <{UserUID}>";
        }
    }
}
