// Stand-in for Coffee UIEffect (Coffee.UIExtensions): the shine effect on a UI graphic, a holder of its settings; nothing is drawn.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIShiny : MonoBehaviour
    {
        public float duration;

        public void Play()
        {
        }
    }
}
