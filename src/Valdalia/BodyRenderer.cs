/*
 * Sets the body sprite's sorting order from its size, so larger bodies draw over smaller ones.
 */
using UnityEngine;

namespace Valdalia
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class BodyRenderer : MonoBehaviour, IBodyRenderer
    {
        private SpriteRenderer spriteRenderer;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void SetLayerOrder(float size)
        {
            if (spriteRenderer != null)
            {
                // The cast truncates toward zero, so two sizes whose scaled values differ by less
                // than one get the same order.
                spriteRenderer.sortingOrder = (int)(size * LayersConstants.BodyLayerOrderFactor);
            }
        }
    }
}
