/*
 * Wiki screen view with a back-button event.
 */
using System;

namespace Valdalia.UI
{
    public interface IWikiScreenView : IScreenView
    {
        event Action OnBackButtonClicked;
    }
}
