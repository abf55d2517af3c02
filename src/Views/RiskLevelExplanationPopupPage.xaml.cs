/*
 * Code-behind that only loads this page's XAML layout on construction.
 */
namespace BrasaNix.Views;

public partial class RiskLevelExplanationPopupPage : BaseContentPage
{
    public RiskLevelExplanationPopupPage()
    {
        InitializeComponent();
    }
}
