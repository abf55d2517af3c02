/*
 * Sets the app's language, shows an online or offline shell depending on connectivity, and keeps a
 * local database of content fetched from a web API. The constructor order matters. SetAppLanguage
 * first normalizes the stored AppLanguage preference to "Swedish" or "English", and CheckLastFetch
 * then compares that value with the language of the last fetch. A refresh clears six model tables
 * and refills them in turn, then records the fetch date and language. A ChangedLanguageMessage
 * resets the cached shells and triggers the same refresh.
 */
using BrasaNix.Helpers;
using BrasaNix.Messages;
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using BrasaNix.Navigation;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Realms;
using System;
using System.Globalization;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix
{
    public partial class App : Microsoft.Maui.Controls.Application, IRecipient<ChangedLanguageMessage>
    {
        /// <summary>
        /// Invariant culture keeps the stored date format independent of the thread culture, which
        /// SetAppLanguage forces to sv-SE; the value is written when a fetch finishes and parsed
        /// with the same culture in CheckLastFetch.
        /// </summary>
        private string DateTimeNowInvariantCultureString => DateTime.Now.ToString(CultureInfo.InvariantCulture);

        public App()
        {
            InitializeComponent();
            RegisterForConnectivityChanges();
            // Must run before CheckLastFetch, because it writes the normalized AppLanguage value
            // that CheckLastFetch compares against.
            Configure();
            SetUIBasedOnConnectivity();

            ConfigureListeners();

            CheckLastFetch();
        }

        #region - First time fetching/updating data -

        /// <summary>
        /// Refreshes when no fetch was ever recorded, when the data is at least two calendar days
        /// old, or when it was fetched in a different language.
        /// </summary>
        private void CheckLastFetch()
        {
            if (Microsoft.Maui.Storage.Preferences.ContainsKey(Constants.Preferences.LastFetchDate) &&
                Microsoft.Maui.Storage.Preferences.ContainsKey(Constants.Preferences.LastFetchLanguage))
            {
                // An unparseable stored date counts as "fetched now", so age alone won't trigger a
                // refresh.
                if (!DateTime.TryParse(Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.LastFetchDate, DateTimeNowInvariantCultureString), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime LastFetchDate))
                {
                    LastFetchDate = DateTime.Now;
                }

                string lastFetchLanguage = Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.LastFetchLanguage, "Swedish");

                string currentLanguage =
                Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.AppLanguage, "none");

                // Comparison ignores case; a missing AppLanguage reads as "none" and never
                // matches, which forces a fetch.
                var no_data_for_this_language = lastFetchLanguage.ToLower() != currentLanguage.ToLower();

                // Example: fetched on day D; on day D+1 the check is D < D, which is false, so no
                // fetch; on day D+2 it is D < D+1, so a fetch runs.
                var date_is_old_or_language_changed = LastFetchDate.Date < DateTime.Now.Date.AddDays(-1) || no_data_for_this_language;

                if (date_is_old_or_language_changed)
                {
                    // Clear and fetch new data from web api.
                    FetchNewData();
                }
            }
            else
            {
                // Fetch data for the first time.
                FetchNewData();
            }
        }

        /// <summary>
        /// Without internet nothing is cleared, so the existing cached content stays usable
        /// offline. FetchFacts is async void, so this returns before any new data has arrived.
        /// </summary>
        public void FetchNewData()
        {
            // Cant clear data and have no internet.
            if (ConnectivityHelper.HasInternetAccess())
            {
                // Save cache. Clear from db, then fetch new content and save in cache.

                ClearData();

                FetchFacts();
            }
        }

        /// <summary>
        /// The six lists are fetched one after another, and each is stored as soon as it arrives.
        /// The date and language preferences are written only after all six awaits complete. If a
        /// request throws partway, the earlier lists stay stored, no fetch is recorded, and the
        /// next start tries again. Being async void, its exceptions cannot be caught by the caller.
        /// </summary>
        private async void FetchFacts()
        {
            var webService = ViewModelLocator.Resolve<IWebService>();

            // The suffix is appended to every endpoint below, so all lists come in one language.
            string urlLangString = webService.LanguageSuffix();

            var activityExplanationItems = await webService.FetchList<ActivityExplanationItemModel>($"{Constants.API.ActivityFacts}{urlLangString}");

            AddToDatabase(activityExplanationItems);

            var riskLevelExplanations = await webService.FetchList<RiskLevelExplanationModel>($"{Constants.API.RiskLevelExplanations}{urlLangString}");

            AddToDatabase(riskLevelExplanations);

            var faq = await webService.FetchList<FAQModel>($"{Constants.API.FAQ}{urlLangString}");

            AddToDatabase(faq);

            var didYouKnows = await webService.FetchList<DidYouKnowModel>($"{Constants.API.DidYouKnow}{urlLangString}");

            AddToDatabase(didYouKnows);

            var movies = await webService.FetchList<MovieModel>($"{Constants.API.Movies}{urlLangString}");

            AddToDatabase(movies);

            var how_its_done = await webService.FetchList<HowItsDoneModel>($"{Constants.API.HowItsDone}{urlLangString}");

            AddToDatabase(how_its_done);

            Microsoft.Maui.Storage.Preferences.Set(Constants.Preferences.LastFetchDate, DateTimeNowInvariantCultureString);
            // Records the language that is current when the fetch finishes, not when it started.
            Microsoft.Maui.Storage.Preferences.Set(Constants.Preferences.LastFetchLanguage, Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.AppLanguage, "Swedish"));
        }

        /// <summary>
        /// Adds items one at a time; an empty collection leaves the table empty after ClearData.
        /// </summary>
        private void AddToDatabase<T>(System.Collections.ObjectModel.ObservableCollection<T> collection) where T : RealmObject
        {
            //If we receive data from the server
            var databaseService = ViewModelLocator.Resolve<IDatabaseService>();

            foreach (var doc in collection)
            {
                databaseService.Add(doc);
            }
        }

        /// <summary>
        /// Removes exactly the six model types that FetchFacts refills.
        /// </summary>
        private void ClearData()
        {
            var databaseService = ViewModelLocator.Resolve<IDatabaseService>();

            databaseService.RemoveAll<ActivityExplanationItemModel>();
            databaseService.RemoveAll<RiskLevelExplanationModel>();
            databaseService.RemoveAll<FAQModel>();
            databaseService.RemoveAll<DidYouKnowModel>();
            databaseService.RemoveAll<MovieModel>();
            databaseService.RemoveAll<HowItsDoneModel>();
        }
        #endregion

        private void ConfigureForFirstLaunch()
        {
            // The navigation task is not awaited, so OnStart continues before onboarding is shown.
            Microsoft.Maui.Controls.Shell.Current.GoToAsync(Constants.Routes.Onboarding);
        }

        private void Configure()
        {
            // This configures language in your app before you might know it as a user (its still just configuration for the next run) 
            SetAppLanguage();
        }

        private void RegisterForConnectivityChanges()
        {
            Microsoft.Maui.Networking.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, Microsoft.Maui.Networking.ConnectivityChangedEventArgs e)
        {
            SetUIBasedOnConnectivity();
        }

        protected override void OnStart()
        {
            // Shell.Current exists only once the window shows the shell, so the first-launch
            // navigation runs here rather than in the constructor.
            if (Microsoft.Maui.ApplicationModel.VersionTracking.IsFirstLaunchEver)
            {
                ConfigureForFirstLaunch();
            }

            // Runs after the IsFirstLaunchEver check, so onboarding is decided before this launch
            // is tracked.
            Microsoft.Maui.ApplicationModel.VersionTracking.Track();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        #region - UI -
        /// <summary>
        /// Both shells are cached statically, so switching between online and offline reuses the
        /// same instances and their page state.
        /// </summary>
        private static AppShell? _appShell;
        private static AppShell_offline? _appShell_Offline;
        private static void SetUIBasedOnConnectivity()
        {
            // Connection values other than Online and Offline leave MainPage unchanged.
            switch (ConnectivityHelper.CurrentConnection())
            {
                case Connection.Online:
                    Current.MainPage = _appShell ??= new AppShell();
                    break;

                case Connection.Offline:
                    Current.MainPage = _appShell_Offline ??= new AppShell_offline();
                    break;
            }
        }
        #endregion

        #region - Languages -

        /// <summary>
        /// Any stored language starting with "s" counts as Swedish. With no stored value ("none"),
        /// Swedish is chosen only when the system language is "sv". Example: stored "English" on a
        /// Swedish system stays English. The UI culture follows the choice, but number and date
        /// formatting are always set to sv-SE.
        /// </summary>
        private void SetAppLanguage()
        {
            //getting the default system language and check if it starts with sv, if not, set the language culture to english, otherwise its swedish.
            var systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            
            var AppLanguage =
                Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.AppLanguage, "none");
            
            bool isSwedish = AppLanguage.ToLower().StartsWith("s") || (AppLanguage.Equals("none") && systemLanguage == "sv");

            string urlLanguage = isSwedish ? "sv/" : "en/";

            string langString = isSwedish ? "Swedish" : "English";

            Microsoft.Maui.Storage.Preferences.Set(Constants.Preferences.AppLanguage, langString);

            Microsoft.Maui.Storage.Preferences.Set(Constants.Preferences.UrlLanguage, urlLanguage);

            //setting the current culture to either swedish or english.
            var culture = isSwedish ? new System.Globalization.CultureInfo("sv-SE") : new System.Globalization.CultureInfo("en-US");

            Thread.CurrentThread.CurrentUICulture = culture;

            // Resource lookups use this culture, so translated strings match the chosen language.
            AppResources.Culture = culture;

            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("sv-SE");

            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("sv-SE");
        }

        private void ConfigureListeners()
        {
            // Registers this App with the weak-reference messenger so that Receive runs whenever a
            // ChangedLanguageMessage is sent.
            WeakReferenceMessenger.Default.Register<ChangedLanguageMessage>(this);
        }

        public void Receive(ChangedLanguageMessage message)
        {
            // The language selector shows a new shell in the chosen language; connectivity changes
            // keep to it, and the offline shell is built anew in that language.
            _appShell = Current.MainPage as AppShell ?? _appShell;
            // Clearing the offline shell makes the next offline switch build a new one in the new
            // language.
            _appShell_Offline = null;

            // Fetch new from ui thread.
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
            {
                // Refetches so the cached content matches the new language; without internet the
                // old-language data remains.
                FetchNewData();
            });
        }


        #endregion
    }
}
