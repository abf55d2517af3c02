/*
 * Provides a content view with an integer CurrentRisk bindable property that binds two-way by
 * default, so changes flow back to the bound source.
 */
namespace BrasaNix.Controls;

public partial class LegendRiskGrassView : ContentView
{

    /*****************
     ** PROPIEDADES **
     *****************/
    public static readonly BindableProperty CurrentRiskProperty =
        BindableProperty.Create(nameof(CurrentRisk), typeof(int), typeof(LegendRiskGrassView),
            null, BindingMode.TwoWay);

    public int CurrentRisk
    {
        get => (int)GetValue(CurrentRiskProperty);
        set => SetValue(CurrentRiskProperty, value);
    }
    public LegendRiskGrassView()
    {
        // Builds the child elements declared in the paired XAML file.
        InitializeComponent();
    }
}
