using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Views;

namespace BrasaNix.ViewModels
{
    /// <summary>
    /// Holds no state; the overrides only forward to the base lifecycle hooks.
    /// </summary>
    public class LoadingPopupPageModel : BaseViewModel
    {
        public LoadingPopupPageModel()
        {
        }

        /// <summary>
        /// Called when page is appearing
        /// </summary>
        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        /// <summary>
        /// Called when page is dissapearing
        /// </summary>
        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }
    }
}
