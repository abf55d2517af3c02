/*
 * A MAUI content view that exposes one bindable integer, CurrentRisk, so XAML bindings can set it;
 * the constructor loads the view's markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BrasaNix.Controls;

public partial class LegendRiskForestView : ContentView
{
    public static readonly BindableProperty CurrentRiskProperty =
        BindableProperty.Create(nameof(CurrentRisk), typeof(int), typeof(LegendRiskForestView), null);

    public int CurrentRisk
    {
        // The value lives in the bindable property store rather than a field, so values set by a
        // binding are what this getter returns.
        get => (int)GetValue(CurrentRiskProperty);
        set => SetValue(CurrentRiskProperty, value);
    }
    public LegendRiskForestView()
    {
        InitializeComponent();
    }
}
