/*
 * Code-behind for a BaseContentPage whose layout is declared in XAML.
 */
using BrasaNix.Behaviors;
using BrasaNix.Controls;
using BrasaNix.Helpers;
using BrasaNix.Models.Enums;

namespace BrasaNix.Views;

public partial class HowItsDoneDetailPage : BaseContentPage
{
    public HowItsDoneDetailPage()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
}
