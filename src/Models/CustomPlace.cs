
/*
 * Stores a place as plain settable properties and builds display strings from its title, postal
 * town and county; it can be created empty or copied from any other IPlace.
 */
using System;

namespace BrasaNix.Models
{
    public class CustomPlace : IPlace
    {
        public DateTimeOffset AddedDate { get; set; }

        public bool IsStar { get; set; }

        public string Title { get; set; }

        public string County { get; set; }

        public string Country { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public string PlaceId { get; set; }

        public string PostalTown { get; set; }

        public string TitlePostalTown
        {
            get
            {
                // With both parts present, Title "Park" and PostalTown "Town" give "Park, Town";
                // otherwise only the non-empty part is returned, since C# concatenation treats
                // null as empty.
                if (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown))
                    return Title + ", " + PostalTown;
                else
                    return Title + PostalTown;
            }
        }

        public string UserDefinedName { get; set; } = "";

        public string AutomationHelpText { get { return $"{Title}, {PostalTown}, {County}"; } }

        public CustomPlace() { }

        /// <summary>
        /// Copies only the location fields, so AddedDate, IsStar, Country and UserDefinedName keep
        /// their defaults.
        /// </summary>
        public CustomPlace(IPlace details)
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
