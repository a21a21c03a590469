/*
 * Creates pushup views from text alone, or with a color or a sprite.
 */
using UnityEngine;

namespace Valdalia.UI
{
    public interface IPushupBuilder
    {
        IPushupView CreatePushup(string text);

        IPushupView CreatePushup(string text, Color color);
        
        IPushupView CreatePushup(string text, Sprite sprite);
    }
}
