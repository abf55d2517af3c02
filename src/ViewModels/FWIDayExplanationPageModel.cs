/*
 * Leaves the shared ModelLocator slot that its Model property reads set to null when the page
 * disappears, so Model returns null until something assigns that slot again.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.ViewModels
{
    public class FWIDayExplanationPageModel : BaseViewModel
    {
        public FWIDayExplanationPageModel()
        {
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
            ModelLocator.FWIDayExplanationPageModel = null;
        }

        public FWIDayExplanationPageModel Model => ModelLocator.FWIDayExplanationPageModel;
    }
}
