namespace BrasaNix.Controls;

/// <summary>
/// The large flame of a risk level without a number; the caller lays the number over it.
/// </summary>
public partial class UnNumberedFlameView : ContentView
{
    public static readonly BindableProperty RiskLevelProperty = BindableProperty.Create(nameof(RiskLevel), typeof(int), typeof(UnNumberedFlameView));
    public int RiskLevel
    {
        get => (int)GetValue(RiskLevelProperty);
        set => SetValue(RiskLevelProperty, value);
    }

    public UnNumberedFlameView()
    {
        InitializeComponent();
    }
}
