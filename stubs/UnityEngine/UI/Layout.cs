// Stand-in for the Unity engine: UI layout and scrolling components, plain holders of their settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
