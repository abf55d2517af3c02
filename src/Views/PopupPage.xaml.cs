/*
 * Popup page whose constructor only loads its XAML layout.
 */
#nullable disable
namespace BrasaNix.Views;

public partial class PopupPage : Mopups.Pages.PopupPage
{
	public PopupPage()
	{
		// Builds the controls declared in the paired XAML.
		this.InitializeComponent();
	}
}
