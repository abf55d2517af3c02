namespace BrasaNix.Controls;

public partial class SmallNumberedFlameView : ContentView
{
    /// <summary>
    /// Default is 0, so the image source becomes flame_small_0.
    /// </summary>
    public static readonly BindableProperty RiskLevelProperty = BindableProperty.Create("RiskLevel", typeof(int), typeof(SmallNumberedFlameView));
    public int RiskLevel
    {
        get => (int)GetValue(RiskLevelProperty);
        set
        {
            SetValue(RiskLevelProperty, value);
        }
    }

    public SmallNumberedFlameView()
    {
        InitializeComponent();
    }
}
