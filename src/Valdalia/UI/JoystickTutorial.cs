/*
 * Drives the joystick hint timeline and hides the hint once the tutorial is no longer wanted or
 * the player touches the joystick area. On each enable it asks UITutorialPointerManager whether to
 * play. If so, the timeline resumes from the time saved at the last disable. Otherwise it stops
 * the timeline, hides the hint object and shows the real handle.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;

namespace Valdalia.UI
{
    public class JoystickTutorial : MonoBehaviour, IPointerDownHandler
    {
        [Header("Components")]
        [SerializeField]
        private PlayableDirector playableDirector;

        [SerializeField]
        [Header("Components needs to enabled")]
        private GameObject tutorialGameObject;

        [SerializeField]
        private GameObject mainHandleGameObject;

        private double startAnimationTime;

        public static event Action OnAnimationStopped;

        private void OnEnable()
        {
            DisableIfNotNededTutorial();
        }

        private void OnDisable()
        {
            if (UITutorialPointerManager.ShouldCreateJoystickTutorial())
            {
                startAnimationTime = playableDirector.time;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            StopTutorialAnimation();
            // Raised after the stop so the manager's handler can mark the tutorial as shown; later
            // enables then take the stop branch.
            OnAnimationStopped?.Invoke();
        }

        private void DisableIfNotNededTutorial()
        {
            if (!UITutorialPointerManager.ShouldCreateJoystickTutorial())
            {
                StopTutorialAnimation();

                return;
            }

            playableDirector.enabled = true;
            playableDirector.initialTime = startAnimationTime;
            playableDirector.Play();
        }

        private void StopTutorialAnimation()
        {
            this.enabled = false;
            playableDirector.Stop();
            playableDirector.enabled = false;
            tutorialGameObject.SetActive(false);
            mainHandleGameObject.SetActive(true);
        }
    }
}
