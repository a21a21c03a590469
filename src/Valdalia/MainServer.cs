/*
 * Server entry point: on Start it initializes the health request handler first, then moves the
 * injected state machine to GameRestartingServer, so the handler is initialized before the state
 * change.
 */
using Valdalia.Deployment;
using Toolset.StateMachine;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class MainServer : MonoBehaviour
    {
        private IStateMachine stateMachine;
        private IHealthRequestHandler healthRequestHandler;

        [Inject]
        public void Construct(IStateMachine stateMachine, IHealthRequestHandler healthRequestHandler)
        {
            this.stateMachine = stateMachine;
            this.healthRequestHandler = healthRequestHandler;
        }

        private void Start()
        {
            healthRequestHandler.Initialize();
            stateMachine.GoTo(StateId.GameRestartingServer);
        }
    }
}
