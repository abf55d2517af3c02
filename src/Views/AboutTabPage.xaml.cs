/*
 * Page based on BaseContentPage whose constructor only builds its XAML-declared content.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class AboutTabPage : BaseContentPage
{
    public AboutTabPage()
    {
        InitializeComponent();
    }
}
