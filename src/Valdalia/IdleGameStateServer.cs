/*
 * Server state that switches the idle system on while active and off on exit.
 * GameRestartStateServer enters it when the build is not actual, and it makes no transition of its
 * own.
 */
using Valdalia.Networking;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public class IdleGameStateServer : BaseState<IdleGameStateServer>
    {
        private readonly IIdleSystemServer idleSystemServer;

        public IdleGameStateServer(IIdleSystemServer idleSystemServer)
        {
            this.idleSystemServer = idleSystemServer;
        }

        protected override void StartState()
        {
            idleSystemServer.SetIdle(true);
        }

        protected override void StopState()
        {
            idleSystemServer.SetIdle(false);
        }
    }

}
