/*
 * Code-behind page extending BaseContentPage whose constructor only loads its XAML-declared
 * layout.
 */
using BrasaNix.Resources.Translations;
using BrasaNix.Controls;
using BrasaNix.Models.Enums;
using BrasaNix.Helpers;

namespace BrasaNix.Views;

public partial class DidYouKnowDetailPage : BaseContentPage
{
	public DidYouKnowDetailPage()
	{
		InitializeComponent();
	}
}
