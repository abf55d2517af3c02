/*
 * Reusable view that holds a forecast period and a place as bindable properties, so a parent page
 * can bind them, and opens the risk-level explanation page when tapped.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;

namespace BrasaNix.Controls;

public partial class CurrentRiskView : ContentView
{
    public CurrentRiskView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// No default value is given, so CurrentRisk stays null until a binding or caller sets it.
    /// </summary>
    public static readonly BindableProperty CurrentRiskProperty = BindableProperty.Create(
    nameof(CurrentRisk), typeof(PeriodForecastModel), typeof(CurrentRiskView));

    public PeriodForecastModel CurrentRisk
    {
        get => (PeriodForecastModel)GetValue(CurrentRiskProperty);
        set => SetValue(CurrentRiskProperty, value);
    }

    public static readonly BindableProperty CurrentPlaceProperty = BindableProperty.Create(
    nameof(CurrentPlace), typeof(IPlace), typeof(CurrentRiskView));

    public IPlace CurrentPlace
    {
        get => (IPlace)GetValue(CurrentPlaceProperty);
        set => SetValue(CurrentPlaceProperty, value);
    }

    /// <summary>
    /// The navigation service is looked up on each tap; a null route constant becomes an empty
    /// string.
    /// </summary>
    public async void OnButtonTapped(object sender, TappedEventArgs args)
    {
        var navigationService = ViewModelLocator.Resolve<INavigationService>();
        await navigationService.NavigateToAsync(Constants.Routes.RiskLevelExplanation ?? "");
    }
}
