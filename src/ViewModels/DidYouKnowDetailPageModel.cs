/*
 * Exposes the 'did you know' entry chosen on the list page; Model reads ModelLocator afresh on
 * each access.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;

namespace BrasaNix.ViewModels;

public class DidYouKnowDetailPageModel : BaseViewModel
{
	public DidYouKnowModel Model => ModelLocator.DidYouKnowModel;

	public DidYouKnowDetailPageModel()
	{

	}

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
    }
}
