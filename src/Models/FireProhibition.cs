/*
 * Builds a fire-prohibition record from a county, a municipality and a JSON object. Names are
 * translated and dates are reformatted for display as the record is constructed. Fallback texts
 * stand in when a start date or revision date is missing or unparseable.
 */
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;

namespace BrasaNix.Models
{
    public class FireProhibition
    {
        private string startDate;

        public string County { get; set; }
        public string Municipality { get; set; }
        public string Status { get; set; }
        public string StatusMessage { get; set; }
        public FireProhibitionStatus StatusCode { get; set; }
        public string StartDate
        {
            // A null or empty start date reads as the "time not specified" text, so the UI never
            // shows a blank.
            get => !string.IsNullOrEmpty(startDate)
                ? startDate
                : AppResources.time_not_specified;

            set => startDate = value;
        }
        public string RevisionDate { get; set; }
        public string Description { get; set; }
        public string Authority { get; set; }
        public string URI { get; set; }

        public string CountyAdmin { get; set; }
        public string AutomationHelpText => $"{County} {Municipality}. {AppResources.fire_prohibition_status_title}: {Status}. {AppResources.fire_prohibition_last_updated} {RevisionDate}. {Description}";

        /// <summary>
        /// Json.NET builds instances through this constructor and matches JSON properties to the
        /// parameters by name.
        /// </summary>
        [JsonConstructor]
        public FireProhibition(string county, string municipality, JObject fireProhibition)
        {
            County = Helpers.LocaleHelper.GetTranslatedCounty(county);
            Municipality = Helpers.LocaleHelper.GetTranslatedMunicipalityFormat(municipality);
            // A missing key gives a null token, and casting it to string yields null instead of
            // throwing.
            Status = (string)fireProhibition.GetValue("status");
            StatusMessage = (string)fireProhibition.GetValue("statusMessage");
            // The value of statusCode must be present and numeric; a null or non-numeric token
            // makes the int cast throw, which aborts construction.
            StatusCode = (FireProhibitionStatus)(int)fireProhibition.GetValue("statusCode");
            Description = (string)fireProhibition.GetValue("description");
            Authority = (string)fireProhibition.GetValue("authority");
            URI = (string)fireProhibition.GetValue("url");

            CountyAdmin = Constants.API.CountyAdmin;

            var startDateAsString = (string)fireProhibition.GetValue("startDate");
            var revisionDateAsString = (string)fireProhibition.GetValue("revisionDate");
            // Fallback kept when the revision date fails to parse.
            RevisionDate = AppResources.fire_prohibition_no_revision_date ?? "";

            // Each date is formatted when it parses and keeps its own fallback otherwise.
            // Parsing follows the current culture.
            if (DateTime.TryParse(startDateAsString, out var startDateAsDateTime))
            {
                // The date is written through the setter, so when parsing fails startDate stays
                // null and the getter returns its fallback.
                StartDate = startDateAsDateTime.ToString("d MMMM yyyy", CultureInfo.CurrentUICulture);
            }

            if (DateTime.TryParse(revisionDateAsString, out var revisionDateAsDateTime))
            {
                // The format is day without a leading zero, full month name in the UI culture and
                // a four-digit year, so the language can differ from that used for parsing.
                RevisionDate = revisionDateAsDateTime.ToString("d MMMM yyyy", CultureInfo.CurrentUICulture);
            }
        }

    }
}
