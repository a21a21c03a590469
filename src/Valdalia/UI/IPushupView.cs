/*
 * Pushup view set up with text plus an optional color or sprite; it can be force-hidden and passes
 * itself to OnDestroy.
 */
using System;

namespace Valdalia.UI
{
    public interface IPushupView : IView
    {
        event Action<IPushupView> OnDestroy;
        
        void Initialize(string notification, UnityEngine.Color color);

        void Initialize(string notification);
        
        void Initialize(string text, UnityEngine.Sprite sprite);

        void ForceHide();
    }
}
