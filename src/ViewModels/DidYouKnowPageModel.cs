/*
 * Lists 'did you know' entries and opens the detail page for the tapped one, passing it through
 * ModelLocator. The list is loaded on every appearance, not in the constructor.
 */
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class DidYouKnowPageModel : BaseCollectionViewModel<DidYouKnowModel>
{
    private readonly IWebService webservice;
    private readonly INavigationService navigationService;
    private readonly IDatabaseService databaseService;

    public DidYouKnowPageModel(IWebService webservice,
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
        FetchDidYouKNow();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    public ICommand OnItemSelectedCommand =>
        new Command<DidYouKnowModel>(async (e) => await OnItemSelected(e));

    /// <summary>
    /// Database rows are used when there is at least one; otherwise the web API is queried with the
    /// language suffix. The return after the database branch keeps a stored list from being
    /// replaced by a web fetch.
    /// </summary>
    private async void FetchDidYouKNow()
    {
        var itemsDB = databaseService.GetAll<DidYouKnowModel>();
        if (itemsDB.Count > 0)
        {
            this.Items = new System.Collections.ObjectModel.ObservableCollection<DidYouKnowModel>(itemsDB);
            return;
        }
        this.Items = await webservice.FetchList<DidYouKnowModel>(Constants.API.DidYouKnow + webservice.LanguageSuffix());
    }

    async Task OnItemSelected(DidYouKnowModel item)
    {
        ModelLocator.DidYouKnowModel = item;
        await navigationService.NavigateToAsync(Route.DidYouKnowDetail);
    }
}
