/*
 * Builds the about page by loading its XAML-declared content through InitializeComponent.
 */
using BrasaNix.Controls;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class AboutPage : BaseContentPage
{
    public AboutPage()
    {
        InitializeComponent();
    }
}
