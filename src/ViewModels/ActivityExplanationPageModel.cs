/*
 * Loads activity explanation entries, copies them into display models for the list, and opens a
 * detail page for the tapped one. Loading starts from the constructor. Stored rows come from the
 * local database, and only when none exist is the list fetched from the web API with the language
 * suffix. The copied list gets a heading on its first entry, and the barbecue entry, if present,
 * is moved to the top. Selection passes the item through ModelLocator before navigating, which is
 * how the detail page receives it.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.Views;
using Microsoft.Maui.Controls;
namespace BrasaNix.ViewModels;

public class ActivityExplanationPageModel : BaseCollectionViewModel<ActivityExplanationItemModel>
{
    private readonly INavigationService navigationService;
    private readonly IWebService webService;
    private readonly IDatabaseService databaseService;

    public ActivityExplanationPageModel(INavigationService navigationService,
        IWebService webService,
        IDatabaseService databaseService)
    {
        this.navigationService = navigationService;
        this.webService = webService;
        this.databaseService = databaseService;

        GetActivityExplanationItems();
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    public ICommand OnItemSelectedCommand =>
    new Command<ActivityExplanationModModel>(async (e) => await OnItemSelected(e));

    ObservableCollection<ActivityExplanationModModel> itemsList = new ObservableCollection<ActivityExplanationModModel>();
    public ObservableCollection<ActivityExplanationModModel> ItemsList
    {
        get => itemsList;
        set
        {
            itemsList = value;
            OnPropertyChanged(nameof(ItemsList));
        }
    }

    private async void GetActivityExplanationItems()
    {
        int count = 0;

        // The web is reached only when the database returns zero rows; a non-empty database is
        // used as is.
        var itemsDB = databaseService.GetAll<ActivityExplanationItemModel>();
        if (itemsDB.Count > 0)
        {
            Items = new ObservableCollection<ActivityExplanationItemModel>(itemsDB);
        }
        else
        {
            Items = await webService.FetchList<ActivityExplanationItemModel>(Constants.API.ActivityFacts + webService.LanguageSuffix());
        }
        var itemsModel = new ObservableCollection<ActivityExplanationModModel>();
        foreach (var item in Items)
        {
            var modelItem = new ActivityExplanationModModel
            {
                Title = item.Title,
                MainBody = item.MainBody,
                LinkList = item.LinkList
            };

            itemsModel.Add(modelItem);

        }

        // count ends as the index of the first entry whose title exactly equals the localized
        // barbecue text. Example: titles [A, B, Barbecue, C] give count 2, and Move(2, 0) yields
        // [Barbecue, A, B, C], with the heading still on A.
        bool barbecueFound = false;
        foreach (var modelItem in itemsModel)
        {
            if (count == 0)
                modelItem.TitleTwo = AppResources.activity_informative_headings;

            if (modelItem.Title.Equals(AppResources.activity_barbecue_text))
            {
                barbecueFound = true;
                break;
            }

            count++;
        }
        ItemsList = itemsModel;

        if (barbecueFound)
            ItemsList.Move(count, 0);
    }

    async Task OnItemSelected(ActivityExplanationModModel item)
    {
        ModelLocator.ActivityExplanationMod = item;
        await navigationService.NavigateToAsync(Route.ActivityExplanationDetails);
    }
}
