/*
 * Zenject factory that produces the pickup tutorial pointers placed by UITutorialPointerManager.
 */
using Zenject;

namespace Valdalia.UI
{
    public class UIPickUpTutorialPointerFactory : PlaceholderFactory<UIPickUpTutorialPointer>
    {
    }
}
