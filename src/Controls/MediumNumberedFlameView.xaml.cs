namespace BrasaNix.Controls;

/// <summary>
/// The flame of a risk level with its number on it, a size up from SmallNumberedFlameView.
/// </summary>
public partial class MediumNumberedFlameView : ContentView
{
    public static readonly BindableProperty RiskLevelProperty = BindableProperty.Create(nameof(RiskLevel), typeof(int), typeof(MediumNumberedFlameView));
    public int RiskLevel
    {
        get => (int)GetValue(RiskLevelProperty);
        set => SetValue(RiskLevelProperty, value);
    }

    public MediumNumberedFlameView()
    {
        InitializeComponent();
    }
}
