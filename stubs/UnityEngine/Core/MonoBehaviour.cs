// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine();

        public void StopCoroutine(Coroutine routine)
        {
        }

        public void StopCoroutine(IEnumerator routine)
        {
        }

        public void StopAllCoroutines()
        {
        }
    }
}
