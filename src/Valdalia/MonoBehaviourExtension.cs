/*
 * Real-time delayed callbacks that run as coroutines on a given MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Valdalia
{
        public static class MonoBehaviourExtension
        {
            public static IEnumerator StartTimer(this MonoBehaviour mono, float time, Action callback)
            {
                // Returns the started enumerator so the caller can pass it to StopCoroutine and
                // cancel the callback.
                IEnumerator coroutine = CreateTimer(mono, time, callback);
                mono.StartCoroutine(coroutine);
                return coroutine;
            }
    
            /// <summary>
            /// Calling this alone only builds the iterator and starts nothing. If the owner is
            /// destroyed or its GameObject is deactivated first, the callback never runs.
            /// </summary>
            public static IEnumerator CreateTimer(this MonoBehaviour mono, float time, Action callback)
            {
                // The wait is in real time, so Time.timeScale, including a pause at 0, does not
                // stretch the delay.
                yield return new WaitForSecondsRealtime(time);
                callback?.Invoke();
            }
        }
}
