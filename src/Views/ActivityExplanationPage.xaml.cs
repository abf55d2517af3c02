using CommunityToolkit.Maui.Core;

namespace BrasaNix.Views;

/// <summary>
/// Page to show the activity explanation page.
/// </summary>
public partial class ActivityExplanationPage : BaseContentPage
{
    #region -- Public constructors --

    /// <summary>
    /// Empty constructor of <see cref="ActivityExplanationPage"/> class.
    /// </summary>
    public ActivityExplanationPage()
    {
        // Builds the XAML tree; item taps reach OnItemSelectedCommand through the page named
        // ThisPage.
        InitializeComponent();
    }

    #endregion -- Public constructors --
}
