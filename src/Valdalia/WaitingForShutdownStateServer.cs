/*
 * Server state with empty entry and exit methods; it starts no work and makes no transition of its
 * own.
 */
using Valdalia.Networking;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public class WaitingForShutdownStateServer : BaseState<WaitingForShutdownStateServer>
    {
        protected override void StartState()
        {
        }

        protected override void StopState()
        {
        }
    }
}
