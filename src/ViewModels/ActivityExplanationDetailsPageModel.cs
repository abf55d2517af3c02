/*
 * Exposes the activity explanation chosen on the list page; Model reads ModelLocator on every
 * access, so it reflects the last stored selection.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;

namespace BrasaNix.ViewModels;

public class ActivityExplanationDetailsPageModel : BaseViewModel
{
    public ActivityExplanationModModel Model => ModelLocator.ActivityExplanationMod;

    public ActivityExplanationDetailsPageModel()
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
