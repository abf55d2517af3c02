using Beaver;
using BrasaNix.Behaviors;
using BrasaNix.Constants;
using BrasaNix.Controls;
using BrasaNix.Extensions;
using BrasaNix.Helpers;
using BrasaNix.Repository.Models;
using BrasaNix.Repository.Services;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.ViewModels;
using Location = BrasaNix.Services.Location;

namespace BrasaNix.Views;

public partial class OverviewForecastPage
{
	public OverviewForecastPage()
	{
		InitializeComponent(); 
	}

	/// <summary>
	/// Tapping the question-mark icon next to the risk level text forwards the tap to the view
	/// model.
	/// </summary>
	private async void OnButtonTapped(object? sender, TappedEventArgs e)
	{
		// ViewModel can be null before the page is wired to its view model, so taps that arrive
		// then are ignored.
		if (ViewModel == null) return;
		await ViewModel.ToggleButton(sender, e);
	}
}
