/*
 * Builds the facts hub: one titled section of six fixed entries. These lead to other pages, to a
 * single 'if it's fire' detail, or to a phone call. The constructor fills Items and starts
 * FetchIfItsFire, which loads the how-it's-done entries. It keeps the one whose title matches the
 * localized 'if it's fire' heading in IfItsFireItem. A tapped entry is dispatched by its
 * FactsType, and the fire entry hands IfItsFireItem to ModelLocator before opening the
 * how-it's-done detail page. Further commands navigate straight to the risk level explanation,
 * activity explanation and fact search pages.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.Views;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels;

public class FactsPageModel : BaseCollectionViewModel<TitleSection<object>>
{
    private readonly INavigationService navigationService;
    private readonly IDatabaseService databaseService;
    private readonly IWebService webService;

	public FactsPageModel(INavigationService navigationService,
        IDatabaseService databaseService,
        IWebService webService)
    {
		this.navigationService = navigationService;
        this.webService = webService;
        this.databaseService = databaseService;

        ConfigureItems();
	}

	public ICommand OnItemSelectedCommand =>
    new Command<FactsTemplateItem>(async (e) => await OnItemSelected(e));

    public ICommand OnExplanationSelectedCommand =>
        new Command(async () => await OnExplanationSelected());

    public ICommand OnMeaningSelectedCommand =>
        new Command(async () => await OnMeaningSelected());

    public ICommand OnSearchFactsSelectedCommand =>
        new Command(async () => await OnSearchFactsSelected());

    public ICommand OnIfItsFireItemSelectedCommand =>
        new Command<HowItsDoneModModel>(async (e) => await OnIfItsFireItemSelected(e));

    /// <summary>
    /// Starts as an empty model, so the fire entry has something to hand over before the fetch
    /// completes. The public setter raises change notification when the fetch replaces it.
    /// </summary>
    HowItsDoneModModel ifItsFireItem { get; set; } = new HowItsDoneModModel();
    public HowItsDoneModModel IfItsFireItem
    {
        get => ifItsFireItem;
        set
        {
            ifItsFireItem = value;
            OnPropertyChanged(nameof(IfItsFireItem));
        }
    }

    public override void PageAppearing()
	{
		base.PageAppearing();
	}

	public override void PageDisappearing()
	{
		base.PageDisappearing();
	}

	private void ConfigureItems()
	{
		var otherInfoSection = new TitleSection<object>(AppResources.facts_learn_more);

        // Started without awaiting, so the section below is assigned before the fetch finishes,
        // and IfItsFireItem may still hold the empty model when the list first shows.
        FetchIfItsFire();

        var faqItem = new FactsTemplateItem()
		{
			Title = AppResources.facts_option_faq,
			Type = Models.Enums.FactsType.FAQ,
			Subtitle = AppResources.facts_option_faq_subtitle
		};

		var didYouKnowItem = new FactsTemplateItem()
		{
			Title = AppResources.facts_option_did_you_know,
			Type = Models.Enums.FactsType.DidYouKnow,
			Subtitle = AppResources.facts_option_did_you_know_subtitle
		};

		var moviesItem = new FactsTemplateItem()
		{
			Title = AppResources.facts_option_movies,
			Type = Models.Enums.FactsType.Movies,
			Subtitle = AppResources.facts_option_movies_subtitle
		};

		var howDoneItem = new FactsTemplateItem()
		{
			Title = AppResources.facts_option_what_to_do,
			Type = Models.Enums.FactsType.HowItsDone,
			Subtitle = AppResources.facts_option_what_to_do_subtitle
		};

		// The fire and phone entries carry no subtitle; only the four navigation entries have one.
		var ifItsFireItem = new FactsTemplateItem()
		{
			Title = AppResources.how_its_done_if_its_fire,
			Type = Models.Enums.FactsType.IfItsFire
		};

		var phoneItem = new FactsTemplateItem()
		{
			Title = AppResources.how_its_done_ring_112,
			Type = Models.Enums.FactsType.Phone,
        };

        // Add order is the on-screen order within the section.
        otherInfoSection.Add(faqItem);
		otherInfoSection.Add(didYouKnowItem);
		otherInfoSection.Add(moviesItem);
        otherInfoSection.Add(howDoneItem);
        otherInfoSection.Add(ifItsFireItem);
        otherInfoSection.Add(phoneItem);


        Items = new ObservableCollection<TitleSection<object>> { otherInfoSection };
	}

	async Task OnItemSelected(FactsTemplateItem item)
	{
		// Each FactsType case maps to one action; any other value does nothing.
		switch (item.Type)
		{
            case FactsType.DidYouKnow:
                await navigationService.NavigateToAsync(Route.DidYouKnow);
                break;
            case FactsType.FAQ:
                await navigationService.NavigateToAsync(Route.FAQ);
                break;
            case FactsType.Movies:
                await navigationService.NavigateToAsync(Route.Movies);
                break;
            case FactsType.HowItsDone:
                await navigationService.NavigateToAsync(Route.HowItsDone);
                break;
            case FactsType.IfItsFire:
                // Passes the current IfItsFireItem, which is whatever FetchIfItsFire last stored,
                // or the initial empty model.
                OnIfItsFireItemSelected(IfItsFireItem);
                break;
            case FactsType.Phone:
                // Dials the fixed number through PlacePhoneCall, which catches its own failures.
                PlacePhoneCall("112");
                break;
        }
    }

    async Task OnIfItsFireItemSelected(HowItsDoneModModel item)
    {
        ModelLocator.HowItsDoneModModel = item;
        await navigationService.NavigateToAsync(Route.HowItsDoneDetail);
    }
    async Task OnExplanationSelected()
    {
        await navigationService.NavigateToAsync(Route.RiskLevelExplanation);
    }

    async Task OnMeaningSelected()
    {
        await navigationService.NavigateToAsync(Route.ActivityExplanation);
    }

    async Task OnSearchFactsSelected()
    {
        await navigationService.NavigateToAsync(Route.SearchFacts);
    }

    /// <summary>
    /// Database rows are used when any exist, otherwise the web list with the language suffix. Each
    /// title that exactly equals the localized 'if it's fire' heading overwrites the same model
    /// object, so with several matches the last one's content wins. With no match, IfItsFireItem is
    /// left unchanged.
    /// </summary>
    async void FetchIfItsFire()
    {
        var itemsLocalDB = databaseService.GetAll<HowItsDoneModel>();
        ObservableCollection<HowItsDoneModel> itemsList = new ObservableCollection<HowItsDoneModel>();

        if (itemsLocalDB.Count > 0)
        {
            itemsList = new ObservableCollection<HowItsDoneModel>(itemsLocalDB);
        }
        else
        {
            itemsList = await webService.FetchList<HowItsDoneModel>(Constants.API.HowItsDone + webService.LanguageSuffix());
        }
        
        var itemIfItsFire = new HowItsDoneModModel();

        foreach (var item in itemsList)
        {
            if (item.Title.Equals(AppResources.how_its_done_if_its_fire))
            {
                itemIfItsFire.Title = item.Title;
                itemIfItsFire.MainBody = item.MainBody;
                itemIfItsFire.LinkList = item.LinkList;
                IfItsFireItem = itemIfItsFire;
            }
        }
    }
    /// <summary>
    /// Opens the platform dialer with the number. Null or blank input, a device without a dialer
    /// and any other error are each caught and swallowed, so a failed call gives no feedback.
    /// </summary>
    public void PlacePhoneCall(string number)
    {
        try
        {
            PhoneDialer.Open(number);
        }
        catch (ArgumentNullException anEx)
        {
            // Number was null or white space
        }
        catch (FeatureNotSupportedException ex)
        {
            // Phone Dialer is not supported on this device.
        }
        catch (Exception ex)
        {
            // Other error has occurred.
        }
    }
}
