/*
 * Code-behind for a BaseContentPage whose constructor only loads its XAML-defined layout.
 */
using BrasaNix.Controls;
using BrasaNix.Models.Enums;
using Microsoft.Maui.Layouts;
namespace BrasaNix.Views;

public partial class FAQDetailPage : BaseContentPage
{
    public FAQDetailPage()
    {
        InitializeComponent();
    }
}
