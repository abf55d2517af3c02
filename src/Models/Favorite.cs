/*
 * Stores a saved place as a Realm object, with user settings (date added, star, push flag, own
 * name) next to the place fields of IPlace.
 */
using Realms;
using System;

namespace BrasaNix.Models
{
    [Preserve(AllMembers = true)]
    public class Favorite : RealmObject, IFavorite, IPlace
    {
        public DateTimeOffset AddedDate { get; set; }

        public bool IsStar { get; set; }

        public bool IsPushActive { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, so readers get text even before a name is
        /// set.
        /// </summary>
        public string UserDefinedName { get; set; } = "";

        public string Title { get; set; }

        public string County { get; set; }

        public string Country { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public string PlaceId { get; set; }

        public string PostalTown { get; set; }

        public string AutomationHelpText => $"{Title}, {PostalTown}, {County}";

        /// <summary>
        /// Realm needs a parameterless constructor to build objects it reads back.
        /// </summary>
        [Preserve]
        public Favorite()
        {
        }

        /// <summary>
        /// Copies only title, county, coordinates, place id and postal town; the date, flags and
        /// name keep their defaults.
        /// </summary>
        public Favorite(IPlace details)
        {
            Title = details.Title;
            County = details.County;
            Lat = details.Lat;
            Lng = details.Lng;
            PlaceId = details.PlaceId;
            PostalTown = details.PostalTown;
        }
    }
}
