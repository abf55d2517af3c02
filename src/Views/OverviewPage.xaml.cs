/*
 * Repaints the page background whenever a risk-change message arrives, as a vertical gradient from
 * the primary background color to the color for that risk index. Messages are moved to the main
 * thread before the brush is swapped.
 */
using BrasaNix.Helpers;
using BrasaNix.Messages;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix.Views;

public partial class OverviewPage : BaseContentPage, IRecipient<ChangedCurrentRiskMessage>
{
	public OverviewPage()
	{
		InitializeComponent();
		Shell.SetNavBarIsVisible(this, false);
		WeakReferenceMessenger.Default.Register<ChangedCurrentRiskMessage>(this);
	}

    public void Receive(ChangedCurrentRiskMessage message)
    {
        // Messages may arrive on any thread, so the brush change is queued to the main thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            SetGradientColor(message.Value);
        });
    }

    private void SetGradientColor(int index)
    {
		var primaryColor = Color.FromArgb(Constants.Colors.PrimaryBackgroundColor);
		var riskColor = Color.FromArgb(ColorHelper.GetColorForRiskIndexOverview(index));

		// The upper half stays the primary color; the risk color blends in only below the midpoint
		// and reaches full strength at the bottom edge.
		var gradientStop1 = new GradientStop(primaryColor, 0.1f);
		var gradientStop2 = new GradientStop(primaryColor, 0.5f);
		var gradientStop3 = new GradientStop(riskColor, 1.0f);

		var gradientStopCollection = new GradientStopCollection { gradientStop1, gradientStop2, gradientStop3 };

		var linearGradientBrush = new LinearGradientBrush(gradientStopCollection, new Point(0.5, 0), new Point(0.5, 1));

		OverviewBackground.Background = linearGradientBrush;
	}

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
		// Caps the background to the page's newly allocated width on every size change.
		OverviewBackground.MaximumWidthRequest = width;
	}
}
