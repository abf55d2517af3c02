/*
 * View model for the offline start page; its only command uses the injected navigation service to
 * send the user to the facts tab.
 */
using System.Windows.Input;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels
{
    public class OfflineStartPageModel : BaseViewModel
    {
        private readonly INavigationService navigationService;

        public ICommand OnNavigationButtonTappedCommand => new Command(OnNavigationButtonTapped);

        public OfflineStartPageModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        private void OnNavigationButtonTapped()
        {
            // The leading slashes make this an absolute Shell route, so navigation switches to the
            // facts tab instead of pushing onto the current stack.
            var route = $"//{Constants.Routes.FactsTab}";
            navigationService.NavigateToAsync(route);
        }
    }
}
