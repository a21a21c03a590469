/*
 * Client entry point: on Start it stops the device screen from sleeping, then moves the injected
 * state machine to the Launching state.
 */
using UnityEngine;
using Toolset.StateMachine;
using Zenject;

namespace Valdalia
{
    public class Main : MonoBehaviour
    {
        private IStateMachine stateMachine;

        [Inject]
        public void Construct(IStateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
        }

        private void Start()
        {
            SetAplicationSettings();
            stateMachine.GoTo(StateId.Launching);
        }

        private void SetAplicationSettings()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
