/*
 * Loads fire prohibition data for the place held in ModelLocator.FireProhibitionModel and builds a
 * fixed list of explanations, one per prohibition status. When the page appears it first awaits
 * the web fetch and then fills the explanation list, and both properties raise change
 * notifications for the bound view. Leaving the page clears the shared place slot, so it must be
 * set again before a later appearance or no fetch is made. The close command pops the shell modal
 * and the link command hands a URI to the external interaction service.
 */
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.ViewModels
{
    public class FireProhibitionPageModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IWebService webservice;
        private readonly IExternalInteractionService externalInteractionService;

        private FireProhibition fireProhibition;
        private List<FireProhibitionStatusExplanation> fireProhibitionStatusExplanations;

        /// <summary>
        /// Each read builds a new Command around an async lambda, so the close runs fire-and-forget
        /// and the caller cannot await it; the same holds for OpenLinkCommand.
        /// </summary>
        public ICommand CloseButtonCommand => new Command(async () => await CloseButtonTapped());
        public ICommand OpenLinkCommand => new Command<string>(async e => await OpenLinkAsync(e));

        public FireProhibition FireProhibition
        {
            get => fireProhibition;
            set
            {
                fireProhibition = value;
                OnPropertyChanged(nameof(FireProhibition));
            }
        }

        public List<FireProhibitionStatusExplanation> FireProhibitionStatusExplanations
        {
            get => fireProhibitionStatusExplanations;
            set
            {
                fireProhibitionStatusExplanations = value;
                OnPropertyChanged(nameof(FireProhibitionStatusExplanations));
            }
        }

        /// <summary>
        /// Read from the shared locator slot on every access, so it is null after PageDisappearing
        /// until the slot is assigned again.
        /// </summary>
        public IPlace Place => ModelLocator.FireProhibitionModel;

        public FireProhibitionPageModel(INavigationService navigationService, IWebService webservice,
            IExternalInteractionService externalInteractionService)
        {
            this.navigationService = navigationService;
            this.webservice = webservice;
            this.externalInteractionService = externalInteractionService;
        }

        public override async void PageAppearing()
        {
            base.PageAppearing();
            // The fetch is awaited first, so the explanation list is only filled after the web
            // request finishes.
            await GetFireProhibitionAsync();
            GetFireProhibitionStatusExplanations();
        }

        async Task OpenLinkAsync(string uri)
        {
            await externalInteractionService.OpenURI(uri);
        }

        async Task GetFireProhibitionAsync()
        {
            // Without a place no request is sent and FireProhibition keeps its previous value.
            if (Place != null)
            {
                // The path is base URI, language suffix, latitude, a slash and longitude; if
                // LatitudeString is 59.3 and LongitudeString is 18.0 the request path ends with
                // 59.3/18.0.
                string api = Constants.API.FireProhibitionBaseUri + webservice.LanguageSuffix() +
                             Place.LatitudeString + "/" + Place.LongitudeString;
                FireProhibition = await webservice.FetchObject<FireProhibition>(api);
            }
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
            ModelLocator.FireProhibitionModel = null;
        }

        async Task CloseButtonTapped()
        {
            await navigationService.PopShellModalAsync();
        }

        private void GetFireProhibitionStatusExplanations()
        {
            // Five entries, one per status value, in a fixed order, with all texts taken from
            // localized resources so they follow the app's current language.
            var explanations = new List<FireProhibitionStatusExplanation>()
            {
                new FireProhibitionStatusExplanation()
                {
                    AltText = AppResources.no_fire_prohibition_status_alt_text,
                    StatusCode = FireProhibitionStatus.NoFireProhibition,
                    Title = AppResources.no_fire_prohibition_status_title,
                    Body = AppResources.no_fire_prohibition_status_body
                },
                new FireProhibitionStatusExplanation()
                {
                    AltText = AppResources.fire_prohibition_status_alt_text,
                    StatusCode = FireProhibitionStatus.FireProhibition,
                    Title = AppResources.fire_prohibition_status_title_2,
                    Body = AppResources.fire_prohibition_status_body
                },
                new FireProhibitionStatusExplanation()
                {
                    AltText = AppResources.strict_fire_prohibition_status_alt_text,
                    StatusCode = FireProhibitionStatus.StrictFireProhibition,
                    Title = AppResources.strict_fire_prohibition_status_title,
                    Body = AppResources.strict_fire_prohibition_status_body
                },
                new FireProhibitionStatusExplanation()
                {
                    AltText = AppResources.other_fire_prohibition_status_alt_text,
                    StatusCode = FireProhibitionStatus.OtherFireProhibition,
                    Title = AppResources.other_fire_prohibition_status_title,
                    Body = AppResources.other_fire_prohibition_status_body
                },
                new FireProhibitionStatusExplanation()
                {
                    AltText = AppResources.fire_prohibition_not_specified_status_alt_text,
                    StatusCode = FireProhibitionStatus.NotSpecified,
                    Title = AppResources.fire_prohibition_not_specified_status_title,
                    Body = AppResources.fire_prohibition_not_specified_status_body
                }
            };

            // Assigning a new list through the setter raises the change notification; the list is
            // rebuilt on every appearance.
            FireProhibitionStatusExplanations = new List<FireProhibitionStatusExplanation>(explanations);
        }
    }
}
