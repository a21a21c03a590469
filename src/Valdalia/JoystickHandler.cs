/*
 * Creates and controls the on-screen joystick, choosing a fixed or floating prefab from the saved
 * preference. The joystick is spawned under the canvas's joystick container the first time it is
 * activated. SwitchJoystick flips the preference, destroys the current joystick and spawns the
 * other kind.
 */
using System;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class JoystickHandler : IDisposable
    {
        private UIPrefabsDataContainer prefabsDataContainer;
        private MainCanvas mainCanvas;

        public Joystick CurrentJoystick { get; private set; }

        [Inject]
        public void Construct(MainCanvas mainCanvas,
            UIPrefabsDataContainer prefabsDataContainer)
        {
            this.mainCanvas = mainCanvas;
            this.prefabsDataContainer = prefabsDataContainer;
        }

        public void SetActiveCurrentJoystick(bool isActive, bool isNeedRefresh = false)
        {
            if (CurrentJoystick == null)
            {
                InitializeJoystickFromPrefsSettings();
            }

            // If no prefab was found, CurrentJoystick stays null and this call is skipped.
            CurrentJoystick.IfNotNull()?.SetActive(isActive, isNeedRefresh);
        }

        public void SetVisibleCurrentJoystick(bool isVisible)
        {
            CurrentJoystick.IfNotNull()?.SetVisible(isVisible);
        }

        public void Dispose()
        {
            if (CurrentJoystick != null)
            {
                UnityEngine.Object.Destroy(CurrentJoystick);
            }
        }

        public void SwitchJoystick(bool isActive, bool isVisible)
        {
            // The preference is flipped first so that the recreate below picks the other prefab
            // type.
            GamePrefs.SetFixedJoystickEnabled(!GamePrefs.IsFixedJoystickEnabled);
            
            DestroyCurrentJoystick();
            // The joystick is recreated with the refresh flag set, then given the visibility the
            // caller asked for.
            SetActiveCurrentJoystick(isActive, true);
            SetVisibleCurrentJoystick(isVisible);
        }

        private void InitializeJoystickFromPrefsSettings()
        {
            var prefabToSpawn = GamePrefs.IsFixedJoystickEnabled
                ? prefabsDataContainer.GetGameObjectPrefab<FixedJoystick>()
                : prefabsDataContainer.GetGameObjectPrefab<FloatingJoystick>();

            if (prefabToSpawn != null)
            {
                CurrentJoystick = UnityEngine.Object
                    .Instantiate(prefabToSpawn, mainCanvas.JoystickContainerTransform)
                    .GetComponent<Joystick>();
            }
        }

        /// <summary>
        /// Clearing the property after destroying makes the next SetActiveCurrentJoystick spawn a
        /// fresh joystick.
        /// </summary>
        private void DestroyCurrentJoystick()
        {
            if (CurrentJoystick != null)
            {
                UnityEngine.Object.Destroy(CurrentJoystick.gameObject);
                CurrentJoystick = null;
            }
        }
    }
}
