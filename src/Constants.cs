/*
 * Groups the app's fixed values into nested holders of static members: hex colors, store and web
 * links, backend and mapping endpoints, message names, Shell route names, icon and image names,
 * keys for saved settings with their defaults, and a few sentinels. Nothing here computes
 * anything. Other code reads the fields directly, and NavigationService turns its Models.Route
 * values into the strings in Routes before handing them to Shell. Many of these values are keys
 * that two places must agree on, so changing one string changes behaviour wherever it is matched.
 */
namespace BrasaNix
{
	/// <summary>
	/// This class only holds the nested classes. Every value is a static or const member, so no
	/// instance is needed to read one.
	/// </summary>
	public class Constants
	{
		public Constants()
		{
		}

		/// <summary>
		/// Each color is a six-digit #RRGGBB hex string with no alpha part.
		/// </summary>
		public class Colors 
		{
			public Colors() { }

			//Colors options
			public static string Blue = "#29abe2";
			public static string Green = "#41b496";
			public static string Yellow = "#ffcd46";
			public static string Orange = "#eb6928";
			public static string Red = "#cc0000";
			public static string DarkRed = "#8b272d";
			public static string Gray = "#cacac5";
			public static string PrimaryBackgroundColor = "#FAFAF9";

		}

		/// <summary>
		/// Each store appears twice: once with a scheme that targets the on-device store app, and
		/// once as a web page.
		/// </summary>
		public class URI
		{
            public URI() { }

            public static string AndroidAppStore = "market://dev?id=000000000";
            public static string IOSAppStore = "itms-apps://itunes.apple.com/developer/example-developer/id000000000";
            public static string AndroidAppStoreWeb = "https://play.google.com/store/apps/developer?id=Example+Developer&gl=SE";
            public static string IOSAppStoreWeb = "https://apps.apple.com/developer/example-developer/id000000000";
			/// <summary>
			/// The remaining three entries are ordinary web pages about the privacy policy and
			/// accessibility.
			/// </summary>
			public static string SELROZOIntegrityPolicy = "https://www.selrozo.se/sv/om-selrozo/informationskanaler/appar/integritetspolicy-for-appar/";
			public static string SELROZOWcagInfo = "https://www.selrozo.se/sv/om-selrozo/informationskanaler/om-webbplatsen/tillganglighetsredogorelse-for-selrozo.se/rapportera-brister-i-webbplatsens-tillganglighet/";
			public static string SELROZOWcagInfoAccessibility = "https://www.selrozo.se/tillganglighetbrandriskapp";
        }
		/// <summary>
		/// These endpoints are prefixes, not complete requests. The backend entries end in a slash
		/// so a path segment can be appended, while the Google entries end in an open query
		/// parameter that still needs its value.
		/// </summary>
		public class API
		{
			/// <summary>
			/// Google is a const, so its value is compiled into every assembly that reads it rather
			/// than looked up at run time.
			/// </summary>
			public const string Google = "YOUR_GOOGLE_API_KEY";
            public API() { }

            public static string FAQ = "https://brandriskapp.selrozo.se/v2/FAQ/";
			public static string DidYouKnow = "https://brandriskapp.selrozo.se/v2/FunFacts/";
			public static string CurrentRisk = "https://brandriskapp.selrozo.se/v2/CurrentRisk/";
			public static string HowItsDone = "https://brandriskapp.selrozo.se/v2/Facts/";
			public static string RiskLevelExplanations = "https://brandriskapp.selrozo.se/v2/RiskLevels/";
            public static string Notices = "https://brandriskapp.selrozo.se/v2/Notices/";
            public static string MapForecast = "https://brandriskapp.selrozo.se/v2/RiskOverviewMaps/";
            public static string ActivityFacts = "https://brandriskapp.selrozo.se/v2/ActivityFacts/";
            public static string Movies = "https://brandriskapp.selrozo.se/v2/Movies/";
			public static string PeriodForecast = "https://brandriskapp.selrozo.se/v2/RiskPartOfDayForecast/";
            public static string DailyForecast = "https://brandriskapp.selrozo.se/v2/RiskDailyForecast/";
            public static string HourlyForecast = "https://brandriskapp.selrozo.se/v2/RiskHourlyForecast/";
            public static string FireProhibitionBaseUri = "https://brandriskapp.selrozo.se/v2/FireProhibition/";
			/// <summary>
			/// Ends with latlng=, so the caller must append the coordinates, for example
			/// latlng=59.33,18.06.
			/// </summary>
			public static string GoogleGeocode = "https://maps.googleapis.com/maps/api/geocode/json?latlng=";
			/// <summary>
			/// Ends with input=. The typed search text must be URL-encoded before it is appended,
			/// or characters such as spaces and ampersands would break the query.
			/// </summary>
			public static string GooglePlacesAutoComplete = "https://maps.googleapis.com/maps/api/place/autocomplete/json?input=";
			/// <summary>
			/// Opens with the language parameter, so the language code comes first and any further
			/// parameters must follow after an ampersand.
			/// </summary>
			public static string GooglePlacesDetails = "https://maps.googleapis.com/maps/api/place/details/json?language=";
            public static string CountyAdmin = "https://ext-geoportal.lansstyrelsen.se/standard/?appid=YOUR_APP_ID";
            public static string LocalNotices = "https://brandriskapp.test.selrozo.se/v2/LocalNotices/";
            /// <summary>
            /// Unlike the other backend entries this one has no trailing slash, so it is a complete
            /// address on its own, and appending a segment would need a slash first.
            /// </summary>
            public static string Authenticate = "https://brandriskapp.test.selrozo.se/v2/Authenticate";

            public static string Push = "https://brandriskapp.test.selrozo.se/v2/Push/";
		}

		
		/// <summary>
		/// Names of app-wide messages. A sender and its subscribers must use the identical string,
		/// so each value has to stay distinct and unchanged on both sides.
		/// </summary>
		public class MessagingCenter
		{
			public MessagingCenter() { }

			public static string SearchResultSelected = "SearchResultSelected";
			public static string FavoriteSelected = "FavoriteSelected";
			public static string OnLanguageSelected = "OnLanguageSelected";
			public static string OnCurrentRiskChanged = "OnCurrentRiskChanged";

        }

		/// <summary>
		/// Shell route names that NavigationService picks from for each Models.Route value. Tab
		/// entries are lowercase while several detail pages use PascalCase, and each string must
		/// match exactly what the Shell has registered.
		/// </summary>
		public class Routes 
		{
			public Routes() { }

			/// <summary>
			/// Forecast is the only route that NavigationService extends with a query string.
			/// </summary>
			public static string Forecast = "forecast";
			public static string Notice = "Notice";
			public static string OverviewForecast = "OverviewForecast";
			public static string HourlyForecast = "HourlyForecast";
			public static string OverviewTab = "overview";
			public static string FavoritesTab = "favorites";
			public static string FactsTab = "facts";
			public static string MapTab = "map";
			public static string AboutTab = "abouttab";
			public static string MoreTab = "moretab";
			public static string About = "about";
			public static string Contact = "contact";
			public static string Onboarding = "onboarding";
			public static string Feedback = "feedback";
			public static string Settings = "settings";
			public static string SearchFacts = "searchFacts";
			public static string FAQ = "faq";
			public static string Movies = "movies";
			public static string HowItsDone = "howItsDone";
			public static string DidYouKnow = "didYouKnow";
			public static string ActivityExplanation = "activityExplanation";
			public static string ActivityExplanationDetails = "activityExplanationDetails";
			public static string FAQDetail = "FAQDetail";
			public static string DidYouKnowDetail = "DidYouKnowDetail";
			public static string HowItsDoneDetail = "HowItsDoneDetail";
			public static string MoviesDetail = "MoviesDetail";
            public static string OfflineStartTab = "offlineStart";
            public static string Search = "Search";
			public static string ForecastExplanation = "ForecastExplanation";
            public static string FireProhibition = "FireProhibition";
			public static string RiskLevelExplanation = "RiskLevelExplanation";
            public static string MapLevelExplanation = "MapLevelExplanation";
            public static string FWIDayExplanation = "FWIDayExplanation";
            public static string WeighedTogetherExplanation = "WeighedTogetherExplanation";

			/// <summary>
			/// Names of query parameters added to routes; for example, RememberLocation passed in a
			/// Forecast query yields forecast?rememberLocation=true.
			/// </summary>
			public class QueryStrings 
			{
				public QueryStrings()
				{
				}
				public static string RememberLocation = "rememberLocation";

			}
		}

		/// <summary>
		/// Icon image names, all without a file extension except FavoritePin, which includes .png.
		/// </summary>
		public class Icons
		{
			public Icons() { }

			public static string Back = "back";
			public static string Prognosis = "search";
			public static string Favorite = "tab_favorite";
			public static string FireSafety = "fire_safety";
			public static string Facts = "tab_eldvett";
			public static string Map = "tab_map";
			public static string About = "tab_about";
			public static string More = "tab_more";
			public static string OpenExternal = "open_external";
			public static string RightArrow = "arrow_right";
			public static string Integrity = "integrity";
			public static string DeviceInfo = "device_info";
			public static string MobileCheck = "mobile_check";
			public static string OtherApps = "other_apps";
			public static string Accessibility = "accessibility_new";
			public static string Contact = "mail_outline";
			public static string Settings = "settings";
			public static string NoProhibition = "noprohibition";
			public static string FireProhibition = "fireprohibition";
			public static string StrictFireProhibition = "sharpfireprohibition";
            public static string ProhibitionNotSpecified = "prohibition_not_specified";
			public static string FavoritePin = "favorite_pin.png";
		}

		/// <summary>
		/// Two variants of the favorite image, plain and filled.
		/// </summary>
		public class SVG
		{
			public SVG() { }

			public static string Favorite = "favorite";
			public static string Favorite_Filled = "favorite_filled";
		}

		public class Images
		{
			public Images()
			{
			}

			/// <summary>
			/// Onboarding image names, numbered screen1 to screen5.
			/// </summary>
			public class Onboarding
			{
				public Onboarding() { }

				public static string screen1 = "start";
				public static string screen2 = "kartan";
				public static string screen3 = "forbuden";
				public static string screen4 = "delakunskap";
				public static string screen5 = "anvandappen";
			}
		}

		/// <summary>
		/// Keys for stored settings. A saved value is found again only under the identical string,
		/// so renaming a key loses the user's earlier choice.
		/// </summary>
		public class Preferences
		{

			public Preferences() { }

			public static string ShowFavoritesOnMap = "show_favorites_on_map";
			public static string LastFetchDate = "lastFetchDate";	
			public static string LastFetchLanguage = "lastFetchLanguage";
			public static string AppLanguage = "app_language";
			public static string UrlLanguage = "url_language";
			public static string IsModal = "isModal";
			public static string LocationPermissionExplanationAcknowledged = "location_permission_explanation_acknowledged";
			public static string StartTabRoute = "start_tab_route";
			public static string FavoriteSortOrder = "favorite_sort_order";
			public static string LocalNotification = "local_notification";
			public static string GoToMyPositionOnMap = "go_to_my_position_on_map";
            public static string GoToSearchedMapPosition = "go_to_searched_map_position";

            /// <summary>
            /// These five push-notification keys share their names with the entries in
            /// DefaultValues, which pairs each key with a default.
            /// </summary>
            public static string FireRiskWeighedPushNotification = "fire_risk_weighed_push_notification";
            public static string FWIDailyPushNotification = "fwi_daily_push_notification";
            public static string GrassFireRiskPushNotification = "grass_fire_risk_push_notification";
            public static string FireProhibitionPushNotification = "fire_prohibition_push_notification";
            public static string FireRiskIndexThresholdPushNotification = "fire_risk_index_threshold_push_notification";
        }

        /// <summary>
        /// Because these defaults are const, their values are copied into callers at compile time.
        /// </summary>
        public class DefaultValues
        {
            public const bool HolidayLocalNotification = true;
            public const bool FireProhibitionPushNotification = true;
            public const bool FireRiskWeighedPushNotification = true;
            public const bool FWIDailyPushNotification = false;
            public const bool GrassFireRiskPushNotification = false;
            /// <summary>
            /// Unlike the other defaults, this one is a number rather than an on/off switch, with a
            /// default of 4.
            /// </summary>
            public const int FireRiskIndexThresholdPushNotification = 4;
        }

        public class RiskLevel
        {
            public RiskLevel() { }

            /// <summary>
            /// A negative sentinel: it compares below the default threshold of 4, so a check such
            /// as level &gt;= threshold is false for it.
            /// </summary>
            public static int Error = -1;

        }

		/// <summary>
		/// Keys for the stored push token and device identifier.
		/// </summary>
		public class PushNotifications
		{
			public PushNotifications() { }

			public static string Token = "push_notification_token";
			public static string DeviceId = "device_id";
		}

       
    }
}
