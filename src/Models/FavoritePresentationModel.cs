/*
 * Makes an observable, display-ready copy of a favorite together with its current risk forecast.
 * Only the star, push and name setters raise change notifications; every other property is a plain
 * auto-property that updates silently. The copying constructor translates the county as it copies,
 * so County holds display text rather than the stored value.
 */
using BrasaNix.Helpers;
using System;

namespace BrasaNix.Models
{
    public class FavoritePresentationModel : Observable, IFavorite, IPlace
    {
        private bool isStar;
        private bool isPushActive;
        private string userDefinedName;

        public DateTimeOffset AddedDate { get; set; }

        public bool IsStar {
            get => isStar;
            set {
                isStar = value;
                OnPropertyChanged(nameof(IsStar));
            }
        }

        public bool IsPushActive {
            get => isPushActive;
            set {
                isPushActive = value;
                OnPropertyChanged(nameof(IsPushActive));
            }
        }

        public string UserDefinedName {
            get => userDefinedName;
            set {
                userDefinedName = value;
                OnPropertyChanged(nameof(UserDefinedName));
                // AutomationHelpText is built from UserDefinedName, so listeners must hear that it
                // changed as well.
                OnPropertyChanged(nameof(AutomationHelpText));
            }
        }
        public string Title { get; set; }
        public string County { get; set; }
        public string Country { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public string PlaceId { get; set; }
        public string PostalTown { get; set; }

        public PeriodForecastModel CurrentRisk { get; set; }

        /// <summary>
        /// With Title "A" and PostalTown "B" this gives "A, B"; if either is empty or null, the
        /// concatenation returns just the other, and it returns "" when both are missing.
        /// </summary>
        public string TitlePostalTown => (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown))
            ? $"{Title}, {PostalTown}"
            : Title + PostalTown;

        public string AutomationHelpText =>
            $"{UserDefinedName}, {PostalTown}, {County}";

        public FavoritePresentationModel()
        {
        }

        public FavoritePresentationModel(IFavorite favorite, PeriodForecastModel currentRisk)
        {
            AddedDate       = favorite.AddedDate;
            IsStar          = favorite.IsStar;
            IsPushActive    = favorite.IsPushActive;
            UserDefinedName = favorite.UserDefinedName;
            Title           = favorite.Title;
            County          = LocaleHelper.GetTranslatedCounty(favorite.County);
            Lat             = favorite.Lat;
            Lng             = favorite.Lng;
            PlaceId         = favorite.PlaceId;
            PostalTown      = favorite.PostalTown;
            CurrentRisk     = currentRisk;

            // The risk's forecast is flagged as the last item only when a risk is given; a null
            // risk leaves CurrentRisk null.
            if (currentRisk != null)
                CurrentRisk.Forecast.IsLastItem = true;
        }
    }
}
