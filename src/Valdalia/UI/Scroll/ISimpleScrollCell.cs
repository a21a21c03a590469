/*
 * Scroll cell with a settable index and data index, a RectTransform, a position, a size and a
 * selection weight.
 */
using UnityEngine;

namespace Valdalia.UI.Scroll
{
    public interface ISimpleScrollCell
    {
        int Index { get; set; }
        
        int DataIndex { get; set; }

        RectTransform Transform { get; }

        Vector3 Position { get; }
        
        void SetSize(float size);
        
        void SetSelectedWeight(float weight);
    }
}
