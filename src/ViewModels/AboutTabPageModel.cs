/*
 * Builds the settings-style list on the about tab and reacts to taps on it. CreateItems makes six
 * entries: some carry a navigation route and some carry a link type. The list is built in the
 * constructor and rebuilt each time the page appears. The bound SelectionChangedCommand hands the
 * tapped object to SelectionChanged. In-app entries go through the navigation service, and
 * external links go through the external interaction service.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class AboutTabPageModel : BaseCollectionViewModel<object>
{
    /// <summary>
    /// Bound to the list's selection; the lambda awaits SelectionChanged, so each tap triggers one
    /// navigation or link action.
    /// </summary>
    public ICommand SelectionChangedCommand { get; set; }
    IExternalInteractionService externalInteractionService { get; set; }
    INavigationService navigationService { get; set; }

    public AboutTabPageModel(IExternalInteractionService externalInteractionService, INavigationService navigationService)
    {
        SelectionChangedCommand = new Command<object>(async (e) => await SelectionChanged(e));
        this.externalInteractionService = externalInteractionService;
        this.navigationService = navigationService;

        Items = CreateItems();
    }

    public override void PageAppearing()
    {
        base.PageAppearing();

        // Replaces Items with a fresh collection on every appearance, so every title is read again
        // from AppResources instead of kept from construction.
        Items = CreateItems();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    async Task SelectionChanged(object parameter)
    {
        // Type patterns are tested top to bottom and the first matching case wins; any other
        // object, including null, matches no case and nothing happens.
        switch (parameter)
        {
            case SettingsListItem item:
                await navigationService.NavigateToAsync(item.Route);
                break;

            case SettingsListLinkItem item:

                // A link type other than these three falls through without any action.
                switch (item.LinkType)
                {
                    case SettingsLinkType.Store:
                        await externalInteractionService.OpenStoreAsync();
                        break;
                    case SettingsLinkType.IntegrityPolicy:
                        await externalInteractionService.OpenURI(Constants.URI.SELROZOIntegrityPolicy);
                        break;
                    case SettingsLinkType.Wcag:
                        await externalInteractionService.OpenURI(Constants.URI.SELROZOWcagInfoAccessibility);
                        break;
                }
                break;
        }
    }

    ObservableCollection<object> CreateItems()
    {
        // Order here is the display order: two in-app pages, three external links, then contact.
        // Entries with a Route navigate inside the app; entries with a LinkType open outside it.
        var items = new ObservableCollection<object>()
        {
            new SettingsListItem
            {
                Route = Route.About,
                Title = AppResources.settings_about,
                RightIcon = Constants.Icons.RightArrow,
                LeftIcon = Constants.Icons.DeviceInfo

            },

            new SettingsListItem
            {
                Route = Route.Onboarding,
                Title = AppResources.settings_onboarding,
                RightIcon = Constants.Icons.RightArrow,
                LeftIcon = Constants.Icons.MobileCheck,

            },

            new SettingsListLinkItem()
            {
                Title = AppResources.settings_wcag,
                RightIcon = Constants.Icons.OpenExternal,
                LeftIcon = Constants.Icons.Accessibility,
                LinkType = SettingsLinkType.Wcag
            },

            new SettingsListLinkItem()
            {
                Title = AppResources.settings_integrityPolicy,
                RightIcon = Constants.Icons.OpenExternal,
                LeftIcon = Constants.Icons.Integrity,
                LinkType = SettingsLinkType.IntegrityPolicy
            },

            new SettingsListLinkItem()
            {
                Title = AppResources.settings_other_apps,
                RightIcon = Constants.Icons.OpenExternal,
                LeftIcon = Constants.Icons.OtherApps,
                LinkType = SettingsLinkType.Store
            },

            new SettingsListItem
            {
                Route = Route.Contact,
                Title = AppResources.settings_contact,
                RightIcon = Constants.Icons.RightArrow,
                LeftIcon = Constants.Icons.Contact
            },
        };
        return items;
    }
}
