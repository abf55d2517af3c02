/*
 * Loads how-it's-done entries each time the page appears and copies them into display models. It
 * adds a heading to the first one and moves the barbecue entry to the top. Tapping an entry stores
 * it in ModelLocator and opens the detail page. Leaving the page sets both Items and ItemsList to
 * null, so each appearance rebuilds them from the database or the web.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Maui.Controls;
using CollectionView = Microsoft.Maui.Controls.CollectionView;

namespace BrasaNix.ViewModels;

public class HowItsDonePageModel : BaseCollectionViewModel<HowItsDoneModel>
{
    private readonly IWebService webservice;
    private readonly INavigationService navigationService;
    private readonly IDatabaseService databaseService;

    public HowItsDonePageModel(IWebService webservice,
        INavigationService navigationService,
        IDatabaseService databaseService)
    {
        this.webservice = webservice;
        this.navigationService = navigationService;
        this.databaseService = databaseService;
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
        FetchHowItsDone();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
        ItemsList = null;
        Items = null;
    }

    /// <summary>
    /// A new Command is created on each read of this property.
    /// </summary>
    public ICommand OnItemSelectedCommand =>
    new Command<HowItsDoneModModel>(async (e) => await OnItemSelected(e));

    private System.Collections.ObjectModel.ObservableCollection<HowItsDoneModModel> itemsList = new System.Collections.ObjectModel.ObservableCollection<HowItsDoneModModel>();
    public System.Collections.ObjectModel.ObservableCollection<HowItsDoneModModel> ItemsList
    {
        get => itemsList;
        set
        {
            itemsList = value;
            OnPropertyChanged(nameof(ItemsList));
        }
    }

    private async void FetchHowItsDone()
    {
        int count = 0;

        var itemsDB = databaseService.GetAll<HowItsDoneModel>();
        // The web API is reached only when the local database returns no rows.
        if (itemsDB.Count > 0)
        {
            Items = new System.Collections.ObjectModel.ObservableCollection<HowItsDoneModel>(itemsDB);
        }
        else
        {
            Items = await webservice.FetchList<HowItsDoneModel>(Constants.API.HowItsDone + webservice.LanguageSuffix());
        }
        var itemsModel = new System.Collections.ObjectModel.ObservableCollection<HowItsDoneModModel>();
        foreach (var item in Items)
        {
            var modelItem = new HowItsDoneModModel
            {
                Title = item.Title,
                MainBody = item.MainBody,
                LinkList = item.LinkList
            };

            itemsModel.Add(modelItem);

        }

        bool barbecueFound = false;
        // count becomes the index of the first entry whose title exactly equals the localized
        // barbecue text, and the heading goes on the entry at index 0. Example: titles [A,
        // Barbecue, B] stop the loop with count 1, and Move(1, 0) gives [Barbecue, A, B]. If
        // barbecue is already first, count is 0 and the move leaves the order as is.
        foreach (var modelItem in itemsModel)
        {
            if (count == 0)
                modelItem.TitleTwo = AppResources.how_its_done_informative_headings;

            if (modelItem.Title.Equals(AppResources.how_its_done_barbecue))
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
    async Task OnItemSelected(HowItsDoneModModel item)
    {
        ModelLocator.HowItsDoneModModel = item;
        await navigationService.NavigateToAsync(Route.HowItsDoneDetail);
    }
}
