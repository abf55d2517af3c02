/*
 * Page deriving from BaseContentPage whose constructor only loads its XAML-defined layout.
 */
using BrasaNix.ViewModels;

namespace BrasaNix.Views;

public partial class FeedbackPage : BaseContentPage
{
    public FeedbackPage()
    {
        InitializeComponent();
    }
}
