/*
 * A CommunityToolkit popup whose constructor just loads its XAML-declared layout.
 */
using CommunityToolkit.Maui.Views;

using BrasaNix.Helpers;
using BrasaNix.ViewModels;

namespace BrasaNix.Views
{
    public partial class LocationPermissionExplanationPopupPage : Popup
    {
        public LocationPermissionExplanationPopupPage()
        {
            // Builds the popup's controls from the paired XAML markup.
            InitializeComponent();
        }
    }
}
