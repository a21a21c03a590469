/*
 * The kinds a popup can take; both Initialize overloads of IPopupView default to Message.
 */
namespace Valdalia.UI.Popup
{
    public enum PopupType
    {
        Message,
        Error
    }
}
