/*
 * An empty MonoBehaviour; everything it offers, such as StartCoroutine, comes from MonoBehaviour.
 */
using UnityEngine;

namespace Valdalia
{
    public class CoroutineHandler : MonoBehaviour
    {

    }
}
