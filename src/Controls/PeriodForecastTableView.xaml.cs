/*
 * Provides a reusable view that exposes a collection of period forecasts, a short date string and
 * a current place as bindable properties, each created with two-way binding by default. Tapping a
 * forecast runs a command that stores the tapped item, its forecast and the current place in
 * shared static locator slots. Only then does it navigate to the forecast explanation route, so
 * those slots must be filled before navigation.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Route = BrasaNix.Models.Route;

namespace BrasaNix.Controls;

public partial class PeriodForecastTableView : ContentView
{
    public ObservableCollection<PeriodForecastModel> RiskForecasts
    {
        get => (ObservableCollection<PeriodForecastModel>)GetValue(RiskForecastsProperty);
        set => SetValue(RiskForecastsProperty, value);
    }

    public static readonly BindableProperty RiskForecastsProperty =
        BindableProperty.Create("RiskForecasts", typeof(ObservableCollection<PeriodForecastModel>),
            typeof(PeriodForecastTableView), null, BindingMode.TwoWay);
    
    
    public static readonly BindableProperty ShortPeriodDateProperty =
        BindableProperty.Create("ShortPeriodDate", typeof(string), typeof(PeriodForecastTableView), null,
            BindingMode.TwoWay);

    
    public string ShortPeriodDate
    {
        get => (string)GetValue(ShortPeriodDateProperty);
        set => SetValue(ShortPeriodDateProperty, value);
    }
    
    /// <summary>
    /// Each read of this property builds a new Command; the tapped forecast arrives as the command
    /// parameter.
    /// </summary>
    public ICommand OnForecastTappedCommand =>
        new Command<PeriodForecastModel>(async (PeriodForecastModel e) => { await OnForecastTapped(e); });

    private async Task OnForecastTapped(PeriodForecastModel model)
    {
        var nav = ViewModelLocator.Resolve<INavigationService>();
        // The tapped item's Forecast is read here, so a null parameter would throw before
        // navigation.
        ModelLocator.ForecastExplanationPopupPageModel = model.Forecast;
        ModelLocator.OverviewForecastRiskModel = model;
        ModelLocator.OverviewForecastPlaceModel = CurrentPlace;
        // ShowCurrent is set on the same forecast object just stored in the locator slot.
        ModelLocator.ForecastExplanationPopupPageModel.ShowCurrent = true;
        // Navigation comes last so the destination finds every locator slot already assigned.
        await nav.NavigateToAsync(Route.ForecastExplanation, "");
    }

    
    public static readonly BindableProperty CurrentPlaceProperty = BindableProperty.Create(
        "CurrentPlace",
        typeof(IPlace),
        typeof(PeriodForecastTableView),
        default(IPlace),
        BindingMode.TwoWay);
    
    public IPlace CurrentPlace
    {
        get => (IPlace)GetValue(CurrentPlaceProperty);
        set => SetValue(CurrentPlaceProperty, value);
    }

    public PeriodForecastTableView() 
    {

        InitializeComponent();
    }
}
