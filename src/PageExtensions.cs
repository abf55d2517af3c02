/*
 * Tells whether the page is current inside a navigation page on its modal stack.
 */
using System.Linq;

public static class PageExtensions
{
    public static bool IsModal(this Page page)
    {
        // A page pushed modally without a navigation page wrapper gives false.
        return page.Navigation.ModalStack.Any(p => p is NavigationPage navigationPage && navigationPage.CurrentPage.Equals(page));
    }
}
