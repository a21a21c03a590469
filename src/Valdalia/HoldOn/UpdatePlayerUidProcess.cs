/*
 * Runs a player UID change on the meta server as a hold-on process. Start sends the old UID, new
 * UID and nickname, and the server callback records the result and reports completion to the base
 * class. Instances come only from Create, which returns the interface, so reading the result needs
 * this concrete type.
 */
using Valdalia.Meta;

namespace Valdalia.HoldOn
{
    public class UpdatePlayerUidProcess : HoldOnProcess
    {
        private readonly IMetaServer metaServer;
        private readonly string oldUid;
        private readonly string newUid;
        private readonly string newNickname;
        public bool IsUpdatePlayerUidSuccess { get; private set; }

        private UpdatePlayerUidProcess(IMetaServer metaServer, string oldUid, string newUid, string newNickname)
        {
            this.metaServer = metaServer;
            this.oldUid = oldUid;
            this.newUid = newUid;
            this.newNickname = newNickname;
        }

        public static IHoldOnProcess Create(IMetaServer metaServer, string oldUid, string newUid, string newNickname)
        {
            return new UpdatePlayerUidProcess(metaServer, oldUid, newUid, newNickname);
        }

        public override void Start()
        {
            metaServer.UpdatePlayerUid(oldUid, newUid, newNickname, UpdatePlayerUidCallback);
        }

        private void UpdatePlayerUidCallback(bool isSuccess)
        {
            // Stored before InvokeOnComplete so completion handlers can already read the outcome.
            IsUpdatePlayerUidSuccess = isSuccess;
            InvokeOnComplete();
        }
    }
}
