using BrasaNix.Constants;
using BrasaNix.Helpers;
using BrasaNix.Messages;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.ViewModels;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix.Views;

[QueryProperty(nameof(NewCountersServiceClicked), "new_counters_service_clicked")]
public partial class OverviewPage :
	BaseContentPage,
	IRecipient<ChangedCurrentRiskMessage>
{
	private readonly OverviewViewModel _viewModel;

	public OverviewPage(OverviewViewModel viewModel)
	{
		InitializeComponent();

		_viewModel = viewModel;

		// The notice template reaches NoticeTappedCommand through this page's BindingContext.
		BindingContext = viewModel;
	}

	private double getDistance(double lat, double lon)
	{
		return GPSHelper.GetDistanceBetween(lat, lon, this._viewModel.LastSyncData.LastGPSLatitude, this._viewModel.LastSyncData.LastGPSLongitude);
	}

	public void Receive(ChangedCurrentRiskMessage message)
	{
		// Messages may arrive off the UI thread; the reload runs on the main thread because it
		// updates bound data.
		MainThread.BeginInvokeOnMainThread(async () =>
		{
			await this._viewModel.StartAsync(true);
		});
	}
}
