/*
 * Invisible UI graphic: clearing the vertex helper leaves its mesh with no geometry.
 */
using UnityEngine.UI;

namespace Valdalia
{
    public class EmptyImage : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
