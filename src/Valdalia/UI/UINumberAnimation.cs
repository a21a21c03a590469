/*
 * Counts a Text field up or down from one integer to another over a set time in a coroutine, then
 * writes the exact end value and invokes every registered completion callback. On Awake the field
 * is cleared or left as it is, depending on isNeedEmptyOnStart, and that text is kept for
 * ResetText.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia.UI
{
    public class UINumberAnimation : MonoBehaviour
    {
        private const string Tag = "UINumberAnimation";

        [Header("Text")]
        [SerializeField]
        private Text animationTextField;

        [Header("Settings")]
        [SerializeField]
        private bool isNeedEmptyOnStart = true;

        private string startText;

        private int startValue;
        private int endValue;

        private float animationTime;

        private Action OnComplete;

        private void Awake()
        {
            if (animationTextField == null)
            {
                GameLogger.Error("UINumberAnimation 'animationTextField' didn't set! Check it!");
                return;
            }

            SetStartText();
            ResetText();
        }

        public void ResetText()
        {
            if (animationTextField != null)
            {
                animationTextField.text = startText;
            }
        }

        public void SetOnCompleteCallback(Action onCompleteCallback)
        {
            // Callbacks accumulate and are never removed here, so each registered one runs on
            // every completed animation.
            OnComplete += onCompleteCallback;
        }

        public void StartAnimation(int startValue, int endValue, float animationTime)
        {
            this.startValue = startValue;
            this.endValue = endValue;
            this.animationTime = animationTime;

            if (animationTextField != null)
            {
                StartCoroutine(StartScoreAnimation());
            }
        }

        private void SetStartText()
        {
            startText = isNeedEmptyOnStart ? string.Empty : animationTextField.text;
        }

        private IEnumerator StartScoreAnimation()
        {
            // With an animationTime of zero or less the loop never runs, and the end value and
            // callback arrive within the StartAnimation call.
            for (float timer = 0F; timer < animationTime; timer += Time.deltaTime)
            {
                float lerpTime = timer / animationTime;
                // The cast truncates: going from 0 to 10 over 2 seconds, a timer of 0.5 gives 2.5
                // and shows 2.
                animationTextField.text = ((int)Mathf.Lerp(startValue, endValue, lerpTime)).ToString();
                yield return null;
            }

            animationTextField.text = endValue.ToString();
            OnComplete?.Invoke();
        }
    }
}
