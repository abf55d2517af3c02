/*
 * Loads risk-level explanations for a popup on every appearance. Rows already in the local
 * database are used when there are any; otherwise the list comes from the web service. The first
 * entry with the error level is then dropped, and the remaining order is reversed.
 */
using BrasaNix.Models;
using BrasaNix.Services;
using System.Collections.ObjectModel;

namespace BrasaNix.ViewModels;

public class RiskLevelExplanationPopupPageModel : BaseCollectionViewModel<RiskLevelExplanationModel>
{
    private readonly INavigationService navigationService;
    private readonly IWebService webservice;
    private readonly IDatabaseService databaseService;

    public RiskLevelExplanationPopupPageModel(INavigationService navigationService, 
                                              IWebService webservice, 
                                              IDatabaseService databaseService)
    {
        this.webservice = webservice;
        this.navigationService = navigationService;
        this.databaseService = databaseService;
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
        FetchRiskLevelExplanations();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }

    private async void FetchRiskLevelExplanations()
    {
        int errorIndex = 0;

        List<RiskLevelExplanationModel> storedRiskLevelExplanations = databaseService.GetAll<RiskLevelExplanationModel>();

        if (storedRiskLevelExplanations.Count > 0)
        {
            // Stored rows are copied into a new collection, so the removal and reordering below do
            // not touch the database list.
            Items = new ObservableCollection<RiskLevelExplanationModel>(storedRiskLevelExplanations);
        }
        else
        {
            Items = await webservice.FetchList<RiskLevelExplanationModel>($"{Constants.API.RiskLevelExplanations}{webservice.LanguageSuffix()}");
        }
        
        // Only the first error entry is removed. The break ends enumeration right after the
        // removal, because a modified collection cannot be enumerated further.
        foreach (var item in Items)
        {
            if (item.RiskLevel == Constants.RiskLevel.Error)
            {
                Items.RemoveAt(errorIndex);
                break;
            }
            errorIndex++;
        }
    
        // Moving the last item to each position in turn reverses the list: [A,B,C] becomes
        // [C,A,B], then [C,B,A], and the final move leaves it unchanged.
        for (int i = 0; i < Items.Count; i++)
        {
            Items.Move(Items.Count - 1, i);
        }
    }
}
