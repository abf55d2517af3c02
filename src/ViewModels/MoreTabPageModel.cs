/*
 * Shows a list of two settings rows, each with a title, icons and a route, and selecting a row
 * navigates to that row's route. The list is rebuilt on every appearance and set to null when the
 * page disappears.
 */
using BrasaNix.Extensions;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BrasaNix.ViewModels;

public class MoreTabPageModel : BaseCollectionViewModel<object>
{
    public ICommand SelectionChangedCommand { get; set; }
    private IExternalInteractionService externalInteractionService { get; set; }
    private INavigationService navigationService { get; set; }

    public MoreTabPageModel(IExternalInteractionService externalInteractionService, INavigationService navigationService)
    {
        // The command is typed to `SettingsListItem`, so every item bound to it must be one.
        SelectionChangedCommand = new Command<SettingsListItem>(async (e) => await SelectionChanged(e));
        this.externalInteractionService = externalInteractionService;
        this.navigationService = navigationService;
        this.Items = CreateItems();
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
        // The list is rebuilt on each appearance, so the translated titles are read again.
        Items = CreateItems();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
        // This drops the list while the page is hidden. The next appearance recreates it.
        Items = null;
    }

    private async Task SelectionChanged(SettingsListItem item)
    {
        await this.navigationService.NavigateToAsync(item.Route);
    }


    private ObservableCollection<Object> CreateItems()
    {
        var items = new ObservableCollection<object>
        {
            new SettingsListItem
            {
                Route = Route.AboutTab,
                Title = AppResources.about_app_tab_title,
                RightIcon = Constants.Icons.RightArrow,
                LeftIcon = Constants.Icons.DeviceInfo
            },
            new SettingsListItem
            {
                Route = Route.Settings,
                Title = AppResources.settings_menu_label,
                RightIcon = Constants.Icons.RightArrow,
                LeftIcon = Constants.Icons.Settings
            }
        };
        return items;
    }
}
