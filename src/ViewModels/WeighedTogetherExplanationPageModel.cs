/*
 * Exposes, as Model, whatever instance ModelLocator.WeighedTogetherExplanationPageModel holds, and
 * clears that slot when the page disappears so a later visit starts empty.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;

namespace BrasaNix.ViewModels;

public class WeighedTogetherExplanationPageModel : BaseViewModel
{
    public WeighedTogetherExplanationPageModel()
    {
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
        ModelLocator.WeighedTogetherExplanationPageModel = null;
    }

    public WeighedTogetherExplanationPageModel Model { get => ModelLocator.WeighedTogetherExplanationPageModel; }
}
