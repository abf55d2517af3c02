/*
 * Code-behind whose constructor does nothing beyond loading this page's XAML-defined layout.
 */
namespace BrasaNix.Views;
public partial class LoadingPopupPage
{
	public LoadingPopupPage()
	{
		InitializeComponent();
	}
}
