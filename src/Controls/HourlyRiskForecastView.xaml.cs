using BrasaNix.Models;

namespace BrasaNix.Controls;

/// <summary>
/// One hour of the hourly forecast: the hour, the risk text and the numbered flame.
/// </summary>
public partial class HourlyRiskForecastView : ContentView
{
    public static readonly BindableProperty RiskForecastProperty =
        BindableProperty.Create(nameof(RiskForecast), typeof(RiskForecastModel), typeof(HourlyRiskForecastView));

    public RiskForecastModel RiskForecast
    {
        get => (RiskForecastModel)GetValue(RiskForecastProperty);
        set => SetValue(RiskForecastProperty, value);
    }

    public HourlyRiskForecastView()
    {
        InitializeComponent();
    }
}
