// Stand-in for the Mopups package (not served by any registry here): what a popup navigation event tells.
using Mopups.Pages;

namespace Mopups.Events;

public class PopupNavigationEventArgs(PopupPage page) : EventArgs
{
    public PopupPage PopupPage { get; } = page;
}
