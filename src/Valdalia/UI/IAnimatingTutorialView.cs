/*
 * Tutorial screen view with calls to show and hide an exit button.
 */
namespace Valdalia.UI
{
    public interface IAnimatingTutorialView : IScreenView
    {
        void ShowExitButton();
        void HideExitButton();
    }
}
