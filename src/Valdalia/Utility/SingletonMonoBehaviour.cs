/*
 * Generic base that gives a MonoBehaviour type one lazily obtained, scene-persistent instance,
 * with separate static state for each T. The first read of Instance runs under a lock. It uses an
 * object of type T already in the scene, or else creates a new GameObject carrying T, and then
 * marks it DontDestroyOnLoad. Once any T is destroyed or the application quits, Instance logs a
 * warning and returns null.
 */
using UnityEngine;

namespace Valdalia.Utility
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static readonly object lockObj = new object();

        private static T instance;
        private static bool isShuttingDown = false;
        /// <summary>
        /// Set after the first lookup and never reset, so later reads return the cached field
        /// without searching the scene again.
        /// </summary>
        private static bool isInstanceCreated = false;

        public static T Instance
        {
            get
            {
                if (isShuttingDown)
                {
                    Debug.LogWarning("[Singleton] Instance <" + typeof(T) + "> already destroyed. Returning null.");
                    return null;
                }

                lock (lockObj)
                {
                    if (isInstanceCreated == false)
                    {
                        instance = (T)FindObjectOfType(typeof(T));

                        if (instance == null)
                        {
                            GameObject go = new GameObject();
                            instance = go.AddComponent<T>();
                            go.name = typeof(T).ToString() + " (Singleton)";
                        }

                        isInstanceCreated = true;
                        DontDestroyOnLoad(instance.gameObject);
                    }

                    return instance;
                }
            }
        }

        protected virtual void OnApplicationQuit()
        {
            isShuttingDown = true;
        }

        /// <summary>
        /// Any destroyed object of this type, not only the cached instance, sets the shutdown flag
        /// for its T.
        /// </summary>
        protected virtual void OnDestroy()
        {
            isShuttingDown = true;
        }
    }
}
