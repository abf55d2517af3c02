/*
 * Exposes the FAQ entry chosen on the FAQ list; Model reads ModelLocator afresh on each access.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;

namespace BrasaNix.ViewModels;

public class FAQDetailPageModel : BaseViewModel
{
	public FAQModel Model => ModelLocator.FAQModel;

	public FAQDetailPageModel()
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
