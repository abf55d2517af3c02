/*
 * Loads FAQ entries on each page appearance and groups them by their content tag for a grouped
 * list. A tapped question is stored in ModelLocator before the detail page is opened.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class FAQPageModel : BaseCollectionViewModel<GroupListItem<FAQModel>>
{
    private readonly IWebService webservice;
    private readonly INavigationService navigationService;
    private readonly IDatabaseService databaseService;

    public FAQPageModel(IWebService webservice,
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
        FetchFAQ();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    public ICommand OnQuestionSelectedCommand =>
        new Command<FAQModel>(async (e) => await OnQuestionSelected(e));

    private async void FetchFAQ()
    {
        var itemsList = new ObservableCollection<FAQModel>();
        // Same source rule as the other list pages: local rows if any exist, otherwise the web
        // API.
        var itemsDB = databaseService.GetAll<FAQModel>();
        if (itemsDB.Count > 0)
        {
            itemsList = new ObservableCollection<FAQModel>(itemsDB);
        }
        else
        {
            itemsList = await webservice.FetchList<FAQModel>(Constants.API.FAQ + webservice.LanguageSuffix());
        }

        // Ordering by IsNullOrEmpty first puts groups with a null or empty tag after all tagged
        // groups, since false sorts before true; the rest sort by tag. Example: tags Risk, empty
        // and Fire give the groups Fire, Risk, then the untagged group.
        this.Items = new ObservableCollection<GroupListItem<FAQModel>>(
            from x in itemsList
            group x by x.ContentTag into g
            orderby string.IsNullOrEmpty(g.Key), g.Key
            select new GroupListItem<FAQModel>(g.Key, g.ToList()));
    }

    async Task OnQuestionSelected(FAQModel item)
    {
        ModelLocator.FAQModel = item;
        await navigationService.NavigateToAsync(Route.FAQDetail);
    }
}
