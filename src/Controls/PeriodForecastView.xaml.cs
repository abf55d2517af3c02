/*
 * Code-behind for a view that exposes one bindable forecast model, so a page can bind a forecast
 * into this control's markup.
 */
using BrasaNix.Models;

namespace BrasaNix.Controls;

public partial class PeriodForecastView
{
    /// <summary>
    /// Registered without a default value, so the property starts as null until a binding or setter
    /// supplies one.
    /// </summary>
    public static readonly BindableProperty RiskForecastProperty =
        BindableProperty.Create(nameof(RiskForecast), typeof(PeriodForecastModel), typeof(PeriodForecastView));

    public PeriodForecastModel? RiskForecast
    {
        get => (PeriodForecastModel)GetValue(RiskForecastProperty);
        set => SetValue(RiskForecastProperty, value);
    }

    public PeriodForecastView()
    {
        InitializeComponent();
    }
}
