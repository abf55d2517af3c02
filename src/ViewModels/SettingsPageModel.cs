/*
 * Exposes the settings model shared through `ModelLocator` as `Model`, and clears the shared copy
 * whenever the page disappears.
 */
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.ViewModels;

public class SettingsPageModel : BaseViewModel
{
    public SettingsPageModel()
    {

    }

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
        ModelLocator.SettingsModel = null;
    }

    public SettingsPageModel Model => ModelLocator.SettingsModel;
}
