using Microsoft.Maui.Controls;

namespace BrasaNix.Controls
{
    public partial class LegendRiskView : ContentView
    {
        /// <summary>
        /// Bindable property for current risk value
        /// </summary>
        public static readonly BindableProperty CurrentRiskProperty = BindableProperty.Create(
            nameof(CurrentRisk),
            typeof(int),
            typeof(LegendRiskView));

        /// <summary>
        /// Gets or sets the current risk value
        /// </summary>
        public int CurrentRisk
        {
            // The cast is sound because the property is registered as int, so its default is 0 and
            // the badge shows level 0 until a value is bound.
            get => (int)GetValue(CurrentRiskProperty);
            set => SetValue(CurrentRiskProperty, value);
        }

        public LegendRiskView()
        {
            // The XAML bindings look up this view through RelativeSource, so they keep working
            // when the host page sets a different BindingContext.
            InitializeComponent();
        }
    }
}
