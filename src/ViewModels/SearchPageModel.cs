/*
 * Drives the place search page. With no text it lists shortcut groups: my position when permission
 * is given, my map, and recent searches. With three or more characters it queries Google Places
 * autocomplete for Swedish cities and lists the predictions. Selecting an entry resolves it to a
 * place, stores it in ModelLocator.SelectedPlaceModel and closes the modal; my map navigates to
 * the map tab instead. One session token is shared by consecutive autocomplete queries and the
 * resolution of the chosen prediction.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Platforms;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using System.Windows.Input;

namespace BrasaNix.ViewModels;

public class SearchPageModel : BaseCollectionViewModel<TitleSection<object>>
{
    private readonly INavigationService _navigationService;
    private readonly IWebService _webService;
    private readonly IDatabaseService _databaseService;
    private readonly ILocationService _locationService;
    private readonly IRecentSearchService _recentSearchService;
    private bool _isLoading = false;
    private bool _emptySearchResult = false;
    /// <summary>
    /// An empty token means none is active; the next query creates one, and it is cleared once a
    /// prediction resolves.
    /// </summary>
    private string _sessionToken = "";
    /// <summary>
    /// Counts the searches sent, so that only the answer to the latest one is listed.
    /// </summary>
    private int _searchCount;
    
    /// <summary>
    /// A new Command is built on every read of these properties.
    /// </summary>
    public ICommand CloseCommand =>
        new Command(async () => await Close());
    
    public ICommand OnSearchCommand =>
        new Command<string>(async (e) => await OnSearch(e));
    public ICommand OnSelectedCommand =>
        new Command<object>(async (e) => await OnSelected(e));
    
    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }
    public bool EmptySearchResult
    {
        get => _emptySearchResult;
        set
        {
            _emptySearchResult = value;
            OnPropertyChanged(nameof(EmptySearchResult));
        }
    }
    public SearchPageModel(INavigationService navigationService, 
                           IWebService webService, 
                           IDatabaseService databaseService, 
                           ILocationService locationService, 
                           IRecentSearchService recentSearchService)
    {
        _navigationService = navigationService;
        _webService = webService;
        _databaseService = databaseService;
        _locationService = locationService;
        _recentSearchService = recentSearchService;
    }

    public override void PageAppearing()
    {
        base.PageAppearing();
        // The rebuild is started without being awaited, so the page appears before the groups fill
        // in.
        _ = SetSearchInactiveAsync();
    }

    private async Task Close()
    {
        await _navigationService.PopShellModalAsync();
    }

    private async Task SetSearchInactiveAsync()
    {
        // The groups are appended in a fixed order: position, then map, then recent searches.
        Items.Clear();
        
        if (await _locationService.HasUserGivenLocationPermission())
        {
            var myPositionInformationGroup = new TitleSection<object>(AppResources.search_position_title)
                {
                    new MyPosition()
                };

            Items.Add(myPositionInformationGroup);
        }

        var myMapGroup = new TitleSection<object>(AppResources.search_my_map_title)
            {
                new MyMap()
            };

        Items.Add(myMapGroup);

        var recentSearches = _databaseService.GetRecentSearches();
        // With no recent searches, the group is left out entirely rather than shown empty.
        if (recentSearches.Count == 0)
        {
            return;
        }

        var recentSearchesGroup = new TitleSection<object>(AppResources.search_recent_searches);
        foreach (var item in recentSearches)
        {
            recentSearchesGroup.Add(item);
        }

        Items.Add(recentSearchesGroup);
    }

    private async Task OnSearch(string searchText)
    {
        // Empty text restores the shortcuts, while one or two characters return early and keep the
        // current list.
        if (searchText.Length == 0)
        {
            await SetSearchInactiveAsync();
            return;
        }

        if (searchText.Length < 3)
        {
            return;
        }

        EmptySearchResult = false;
        Items.Clear();
        IsLoading = true;

        // The token is kept across queries until a prediction is resolved with it.
        if(_sessionToken == "")
        {
            _sessionToken = TokenHelper.GenerateNewSessionToken();
        }

        // Typing "Upp" and then "Uppsa" gives counts 1 and 2. When the answer for 1 arrives after
        // 2 was sent, it is discarded, and only the later query updates the list.
        var search = ++_searchCount;
        // The search text is escaped, and the query is restricted to Sweden
        // (components=country:SE) and to cities (types=(cities)).
        var autoCompleteQueryEndpoint = $"{Constants.API.GooglePlacesAutoComplete}{Uri.EscapeDataString(searchText)}&components=country:SE&sensor=false&types=(cities)&sessiontoken={_sessionToken}&key=YOUR_GOOGLE_MAPS_API_KEY";
        var googlePlacePredictions = await _webService.FetchObject<GooglePlacePredictions>(autoCompleteQueryEndpoint);
        if (search != _searchCount)
        {
            return;
        }

        // With no predictions, Items stays cleared and only the empty-result flag is shown.
        EmptySearchResult = googlePlacePredictions.Predictions.Count == 0;

        if (EmptySearchResult)
        {
            IsLoading = false;
            return;
        }
        
        var searchResultGroup = new TitleSection<object>(AppResources.search_results);

        foreach (var item in googlePlacePredictions.Predictions)
        {
            searchResultGroup.Add(item);
        }

        Items.Add(searchResultGroup);
        IsLoading = false;
    }
    
    private async Task OnSelected(object item)
    {
        IsLoading = true;
        IPlace selectedObject = null;

        switch(item)
        {
            case Place place:
                // The prediction is resolved through the recent-search service with the current
                // token. The token is cleared only on success, so a failed lookup keeps it for the
                // next try.
                var placeDetails = await _recentSearchService.AddToRecentSearch(place, _sessionToken);
                if (placeDetails is not null)
                {
                    selectedObject = placeDetails;
                    _sessionToken = string.Empty;
                }
                break;
            case RecentSearch recentSearch:
                selectedObject = recentSearch;
                break;
            // The position is geocoded again and saved to recent searches as a Place built from
            // its title and id, with no session token.
            case MyPosition:
                var details = await _locationService.ReverseGeocodeMyPosition();
                if (details is not null)
                {
                    var positionPlace = new Place(details.Title, details.PlaceId);
                    await _recentSearchService.AddToRecentSearch(positionPlace, "");
                    selectedObject = details;
                }
                break;
        }

        IsLoading = false;

        // Only a resolved place reaches this branch; the preference flag is set alongside the
        // stored place.
        if (selectedObject is not null)
        {
            Preferences.Set(Constants.Preferences.GoToSearchedMapPosition, true);
            ModelLocator.SelectedPlaceModel = selectedObject;
            
            await _navigationService.PopShellModalAsync();
            Items.Clear();
        }
        else if(item is MyMap)
        {
            var routeToGo = $"///{Constants.Routes.MapTab}?{Constants.Routes.QueryStrings.RememberLocation}=true";
            await _navigationService.NavigateToAsync(routeToGo);
        }
        else
        {
            await _navigationService.PopShellModalAsync();
            if (Application.Current?.MainPage != null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.place_something_wrong_title, AppResources.place_something_wrong_text, "OK");
            }
        }
    }
}
