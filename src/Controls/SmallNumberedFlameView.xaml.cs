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

    /// <summary>
    /// Shows a small cloud on the flame (set per hour by the hourly graph); hidden by default.
    /// </summary>
    public static readonly BindableProperty ShowCloudProperty = BindableProperty.Create(nameof(ShowCloud), typeof(bool), typeof(SmallNumberedFlameView), false);
    public bool ShowCloud
    {
        get => (bool)GetValue(ShowCloudProperty);
        set => SetValue(ShowCloudProperty, value);
    }

    public SmallNumberedFlameView()
    {
        InitializeComponent();
    }
}
