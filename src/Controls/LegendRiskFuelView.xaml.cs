/*
 * Code-behind for a content view that exposes an integer CurrentRisk as a bindable property, so
 * markup bindings can set and read it.
 */
namespace BrasaNix.Controls;
public partial class LegendRiskFuelView : ContentView
{
    /// <summary>
    /// No default value is passed, so CurrentRisk reads 0 until a binding or the setter assigns
    /// one.
    /// </summary>
    public static readonly BindableProperty CurrentRiskProperty = BindableProperty.Create("CurrentRisk", typeof(int), typeof(LegendRiskFuelView));
    public int CurrentRisk
    {
        get => (int)GetValue(CurrentRiskProperty);
        set => SetValue(CurrentRiskProperty, value);
    }
    public LegendRiskFuelView()
    {
        InitializeComponent();
    }
}
