/*
 * Shows the how-it's-done entry stored in ModelLocator by the list or facts page. Leaving the page
 * clears both shared how-it's-done values, so Model returns null until another selection stores
 * one.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;

namespace BrasaNix.ViewModels;

public class HowItsDoneDetailPageModel : BaseViewModel
{
    public HowItsDoneModModel Model => ModelLocator.HowItsDoneModModel;
    private readonly INavigationService navigationService;

    public HowItsDoneDetailPageModel(INavigationService navigationService)
    {
        this.navigationService = navigationService;
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
    }

    public override void PageDisappearing()
    {
        base.PageDisappearing();
        ModelLocator.HowItsDoneModModel = null;
        ModelLocator.HowItsDoneModel = null;
    }
}
