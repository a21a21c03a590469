// Stand-in for the Unity engine: UI graphics (Graphic, Text, Image) as plain holders of what would be drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        private Material _material;

        /// <summary>Unset, it is the default UI material, as in Unity.</summary>
        public virtual Material material { get => _material ?? (_material = new Material()); set => _material = value; }
        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }

        /// <summary>
        /// Only fontSize is filled and extents is ignored; Unity also sets font, style, alignment
        /// and the size from extents.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { fontSize = fontSize };
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool fillClockwise { get; set; } = true;

        public enum Type
        {
            Filled = 3
        }

        public enum FillMethod
        {
            Radial360 = 4
        }

        public enum Origin360
        {
            Top = 2
        }
    }

    public class VertexHelper
    {
        public void Clear()
        {
        }
    }
}
