/*
 * Shows a countdown on a UI object that hides itself in Awake and appears when SetActiveTime is
 * called. A coroutine writes the whole seconds left on every frame and hides the object once the
 * remaining time drops below zero. Calling SetActiveTime again stops the running coroutine and
 * restarts from the new time. DeactivateTimer stops the coroutine and hides the object at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class BRTimerView : MonoBehaviour, IBRTimerView
    {
        [Header("Text components")]
        [SerializeField] private Text headerText;
        [SerializeField] private Text timerDynamicText;
        [SerializeField] private Text timerStaticText;

        private float activeTime;
        private IEnumerator countTimerCoroutine;

        private void Awake()
        {
            SetActive(false);
        }

        /// <summary>
        /// Only the header and the static bottom line are set here; the dynamic text is written
        /// each frame by CountTimer.
        /// </summary>
        public void Setup(Settings.GameScreenViewSettings gameScreenViewSettings)
        {
            headerText.text = gameScreenViewSettings.BrTimerViewHeaderText;
            timerStaticText.text = gameScreenViewSettings.BrTimerViewBottomStaticText;
        }

        public void SetActiveTime(float time)
        {
            // The object is activated before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            SetActive(true);

            activeTime = time;
            if (countTimerCoroutine != null)
            {
                StopCoroutine(countTimerCoroutine);
            }

            // The iterator instance is stored so that this exact instance can later be handed to
            // StopCoroutine.
            countTimerCoroutine = CountTimer();
            StartCoroutine(countTimerCoroutine);
        }

        public void DeactivateTimer()
        {
            StopCoroutine(countTimerCoroutine);
            SetActive(false);
        }

        private void SetActive(bool isEnabled)
        {
            gameObject.SetActive(isEnabled);
        }

        private IEnumerator CountTimer()
        {
            while (activeTime >= 0)
            {
                // The cast truncates toward zero, so 3.9 s shows as 3, and 0 stays on screen until
                // the time goes negative.
                timerDynamicText.text = ((int)activeTime).ToString();
                yield return null;
                // The decrement comes after the yield, so the starting value is shown for one full
                // frame before any time is subtracted.
                activeTime -= Time.deltaTime;
            }

            SetActive(false);
        }
    }
}
