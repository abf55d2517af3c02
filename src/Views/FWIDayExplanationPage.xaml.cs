/*
 * Code-behind whose constructor only builds the page from its XAML markup.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;
public partial class FWIDayExplanationPage
{
	public FWIDayExplanationPage()
	{
		InitializeComponent();
	}
}
