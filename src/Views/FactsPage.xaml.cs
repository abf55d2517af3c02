/*
 * A page that loads its compiled XAML layout and hides the Shell navigation bar for itself.
 */
using System.Diagnostics.CodeAnalysis;

namespace BrasaNix.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FactsPage : BaseContentPage
{
    public FactsPage()
    {
        InitializeComponent();

        Shell.SetNavBarIsVisible(this, false);
    }
}
