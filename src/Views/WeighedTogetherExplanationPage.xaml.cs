/*
 * Code-behind for a XAML page; its constructor only builds the page's markup-defined elements.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class WeighedTogetherExplanationPage : BaseContentPage
{
    public WeighedTogetherExplanationPage()
    {
        InitializeComponent();
    }
}
