/*
 * Runs as a hold-on step: Create builds the process, Start sends the meta server request with the
 * stored uid and name, and the reply is kept in UserDataResponse before any completion listener
 * runs. The fields are set once in the constructor, so a process always asks for the same player.
 */
using Valdalia.Meta;

namespace Valdalia.HoldOn
{
    /// <summary>
    /// Hold-on process that loads a player's achievements and bonuses from the meta server, and
    /// completes when the server answers.
    /// </summary>
    public class LoadPlayerAchievementsProcess : HoldOnProcess
    {
        private readonly IMetaServer metaServer;
        private readonly string uid;
        private readonly string name;
        public UserDataResponse UserDataResponse { get; private set; }

        private LoadPlayerAchievementsProcess(IMetaServer metaServer, string uid, string name)
        {
            this.metaServer = metaServer;
            this.uid = uid;
            this.name = name;
        }

        /// <summary>
        /// Returns the interface type, so reading UserDataResponse needs the concrete
        /// LoadPlayerAchievementsProcess.
        /// </summary>
        public static IHoldOnProcess Create(IMetaServer metaServer, string uid, string name)
        {
            return new LoadPlayerAchievementsProcess(metaServer, uid, name);
        }

        public override void Start()
        {
            metaServer.LoadUserData(uid, name, LoadUserDataCallback);
        }

        private void LoadUserDataCallback(UserDataResponse userDataResponse)
        {
            // Stored before InvokeOnComplete so that completion listeners can already read the
            // response.
            UserDataResponse = userDataResponse;
            InvokeOnComplete();
        }
    }
}
