/*
 * Reads input on Zenject's per-frame Tick: it raises the static back event on Escape or Backspace,
 * then scales the current joystick's vector into a Direction no longer than 1.
 */
using Zenject;
using UnityEngine;
using System;

namespace Valdalia
{
    public class InputManager : ITickable
    {
        private readonly InputSettings inputSettings;
        private readonly JoystickHandler joystickHandler;

        public Vector2 Direction {get; private set;}

        public static event Action OnInputBack;

        public InputManager(InputSettings inputSettings, JoystickHandler joystickHandler)
        {
            this.inputSettings = inputSettings;
            this.joystickHandler = joystickHandler;
        } 

        public void MoveBack()
        {
            OnInputBack?.Invoke();
        }

        public void Tick()
        {
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) OnInputBack?.Invoke();
            UpdateJoystickInput();
        }

        private void UpdateJoystickInput()
        {
            if(joystickHandler.CurrentJoystick == null) return;
            // InputVector (30, 40) with JoystickForceInputDelta 25 gives (1.2, 1.6), whose length
            // of 2 is clamped to (0.6, 0.8).
            Vector3 normalizedInput = joystickHandler.CurrentJoystick.InputVector / inputSettings.JoystickForceInputDelta;
            Direction = Vector2.ClampMagnitude(normalizedInput, 1f);
        }
    }
}
