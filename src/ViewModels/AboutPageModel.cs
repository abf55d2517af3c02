/*
 * Backs an about page: shows the app version and build from VersionTracking, and opens a localized
 * link through the injected external-interaction service. Model returns the instance held in
 * ModelLocator.AboutModel, which PageDisappearing clears.
 */
using BrasaNix.Services;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;

namespace BrasaNix.ViewModels
{
    public class AboutPageModel : BaseViewModel
    {
        private readonly IExternalInteractionService externalInteractionService;

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand OpenAboutLinkCommand => new Command(async () => await OpenAboutLinkAsync());

        public string VersionNumber
        {
            get
            {
                // With version 1.2 and build 7, this yields "Version: 1.2 (7)".
                return $"Version: {VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})";
            }
        }

        public AboutPageModel(IExternalInteractionService externalInteractionService) : base()
        {
            this.externalInteractionService = externalInteractionService;
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
            // After this, Model returns null until ModelLocator.AboutModel is assigned again.
            ModelLocator.AboutModel = null;
        }

        public AboutPageModel Model
        {
            get
            {
                return ModelLocator.AboutModel;
            }
        }

        async Task OpenAboutLinkAsync()
        {
            await externalInteractionService.OpenURI(AppResources.more_about_app_link);
        }
    }
}
