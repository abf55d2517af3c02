// Stand-in for the Mopups package (not served by any registry here): the popup navigation the app injects.
using Mopups.Events;
using Mopups.Pages;

namespace Mopups.Interfaces;

public interface IPopupNavigation
{
    IReadOnlyList<PopupPage> PopupStack { get; }

    /// <summary>Raised when a popup has been taken off the stack.</summary>
    event EventHandler<PopupNavigationEventArgs> Popped;

    Task PushAsync(PopupPage page, bool animate = true);

    Task PopAsync(bool animate = true);
}
