// Stand-in for the Mopups package (not served by any registry here): shows popups as modal pages of the
// current window and keeps the stack of the ones it showed.
using Mopups.Events;
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Services;

public class MopupService : IPopupNavigation
{
    public static IPopupNavigation Instance { get; } = new MopupService();

    readonly List<PopupPage> popupStack = new();

    public IReadOnlyList<PopupPage> PopupStack => popupStack;

    public event EventHandler<PopupNavigationEventArgs> Popped;

    static INavigation Navigation => Application.Current.Windows[0].Page.Navigation;

    public async Task PushAsync(PopupPage page, bool animate = true)
    {
        popupStack.Add(page);
        await Navigation.PushModalAsync(page, animate);
    }

    public async Task PopAsync(bool animate = true)
    {
        if (popupStack.Count == 0)
            return;

        var page = popupStack[^1];
        popupStack.RemoveAt(popupStack.Count - 1);
        // A popup already taken off the window (e.g. by the back button) is only forgotten.
        if (Navigation.ModalStack.LastOrDefault() == page)
            await Navigation.PopModalAsync(animate);
        Popped?.Invoke(this, new PopupNavigationEventArgs(page));
    }
}
