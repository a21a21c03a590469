// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): a UI line through points, a holder of what would be drawn.
namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None
    }

    public class UILineRenderer : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Vector2[] Points { get; set; } = new Vector2[0];
        public ResolutionMode ImproveResolution { get; set; }

        // Redrawing is the engine's; here the points are simply kept.
        public void SetAllDirty()
        {
        }
    }
}
