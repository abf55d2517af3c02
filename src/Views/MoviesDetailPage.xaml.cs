/*
 * Code-behind for a XAML page derived from BaseContentPage that only builds its markup-defined
 * layout.
 */
using BrasaNix.Controls;
using BrasaNix.Converters;
using BrasaNix.Helpers;
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using BrasaNix.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace BrasaNix.Views;

public partial class MoviesDetailPage : BaseContentPage
{
	public MoviesDetailPage()
	{
		// Builds the controls declared in the paired XAML, so named elements exist only after this
		// call.
		InitializeComponent();
	}
}
