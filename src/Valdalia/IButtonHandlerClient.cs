/*
 * Client handler that is told when the split button is pressed.
 */
namespace Valdalia
{
    public interface IButtonHandlerClient
    {
        void SaySplitButtonPressed();
    }
}
