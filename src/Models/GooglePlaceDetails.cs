/*
 * Maps Google Places JSON onto app models: GooglePlacePredictions holds a predictions list and its
 * status string, and GooglePlaceDetails is a Realm object built from a place-details result. Every
 * stored property of GooglePlaceDetails reads and writes a plain backing field while the object is
 * unmanaged, and goes through Realm's GetValue/SetValue once it is managed. So one instance can be
 * filled from JSON first and added to a realm afterwards. The JObject constructor takes the place
 * id, address parts and coordinates, and two read-only properties join stored fields into display
 * text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PropertyChanged;
using Realms;
using BrasaNix.Helpers;
using System;

namespace BrasaNix.Models
{
    /// <summary>
    /// Bound by Json.NET through the JsonProperty names; Status stays the raw string from the
    /// response.
    /// </summary>
    public class GooglePlacePredictions
    {
        [JsonProperty("predictions")]
        public List<Place> Predictions { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class GooglePlaceDetails : RealmObject, IPlace
    {
        #region RealmProperties
        /// <summary>
        /// These fields hold values only while the object is unmanaged, so the defaults here
        /// (isStar false, userDefinedName empty) apply only to new unmanaged instances.
        /// </summary>
        DateTimeOffset addedDate;
        bool isStar = false;
        string userDefinedName = "";
        string title;
        string county;
        string country;
        double lat;
        double lng;
        string placeId;
        string postalTown;

        /// <summary>
        /// DoNotNotify keeps the PropertyChanged weaver off this property, so the unmanaged branch
        /// raises the change event by hand; every property below follows the same pattern.
        /// </summary>
        [DoNotNotify]
        public DateTimeOffset AddedDate
        {
            // A managed object reads from the realm, and the untyped GetValue result is cast to
            // the property type.
            get => IsManaged ? (DateTimeOffset)GetValue(nameof(AddedDate)) : addedDate;
            set
            {
                // Unmanaged writes set the field and notify listeners directly; managed writes go
                // to Realm through SetValue, which must run inside a write transaction.
                if (!IsManaged)
                {
                    addedDate = value;
                    RaisePropertyChanged(nameof(AddedDate));
                }
                else
                {
                    SetValue(nameof(AddedDate), value);
                }
            }
        }

        [DoNotNotify]
        public bool IsStar
        {
            get => IsManaged ? (bool)GetValue(nameof(IsStar)) : isStar;
            set
            {
                if (!IsManaged)
                {
                    isStar = value;
                    RaisePropertyChanged(nameof(IsStar));
                }
                else
                {
                    SetValue(nameof(IsStar), value);
                }
            }
        }
        [DoNotNotify]
        public string UserDefinedName
        {
            get => IsManaged ? (string)GetValue(nameof(UserDefinedName)) : userDefinedName;
            set
            {
                if (!IsManaged)
                {
                    userDefinedName = value;
                    RaisePropertyChanged(nameof(UserDefinedName));
                }
                else
                {
                    SetValue(nameof(UserDefinedName), value);
                }
            }
        }

        [DoNotNotify]
        public string Title
        {
            get => IsManaged ? (string)GetValue(nameof(Title)) : title;
            set
            {
                if (!IsManaged)
                {
                    title = value;
                    RaisePropertyChanged(nameof(Title));
                }
                else
                {
                    SetValue(nameof(Title), value);
                }
            }
        }
        [DoNotNotify]
        public string County
        {
            get => IsManaged ? (string)GetValue(nameof(County)) : county;
            set
            {
                if (!IsManaged)
                {
                    county = value;
                    RaisePropertyChanged(nameof(County));
                }
                else
                {
                    SetValue(nameof(County), value);
                }
            }
        }
        [DoNotNotify]
        public string Country
        {
            get => IsManaged ? (string)GetValue(nameof(Country)) : country;
            set
            {
                if (!IsManaged)
                {
                    country = value;
                    RaisePropertyChanged(nameof(Country));
                }
                else
                {
                    SetValue(nameof(Country), value);
                }
            }
        }
        [DoNotNotify]
        public double Lat
        {
            get => IsManaged ? (double)GetValue(nameof(Lat)) : lat;
            set
            {
                if (!IsManaged)
                {
                    lat = value;
                    RaisePropertyChanged(nameof(Lat));
                }
                else
                {
                    SetValue(nameof(Lat), value);
                }
            }
        }
        [DoNotNotify]
        public double Lng
        {
            get => IsManaged ? (double)GetValue(nameof(Lng)) : lng;
            set
            {
                if (!IsManaged)
                {
                    lng = value;
                    RaisePropertyChanged(nameof(Lng));
                }
                else
                {
                    SetValue(nameof(Lng), value);
                }
            }
        }
        [DoNotNotify]
        public string PlaceId
        {
            get => IsManaged ? (string)GetValue(nameof(PlaceId)) : placeId;
            set
            {
                if (!IsManaged)
                {
                    placeId = value;
                    RaisePropertyChanged(nameof(PlaceId));
                }
                else
                {
                    SetValue(nameof(PlaceId), value);
                }
            }
        }
        [DoNotNotify]
        public string PostalTown
        {
            get => IsManaged ? (string)GetValue(nameof(PostalTown)) : postalTown;
            set
            {
                if (!IsManaged)
                {
                    postalTown = value;
                    RaisePropertyChanged(nameof(PostalTown));
                }
                else
                {
                    SetValue(nameof(PostalTown), value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Joins Title and PostalTown with a comma only when both are non-empty, e.g. "Headingley"
        /// and "Leeds" give "Headingley, Leeds"; otherwise it concatenates them, so a single value
        /// shows alone and two nulls give an empty string.
        /// </summary>
        public string TitlePostalTown
        {
            get
            {
                if (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown))
                {
                    return Title + ", " + PostalTown;
                }
                else
                {
                    return Title + PostalTown;
                }
            }
        }

        /// <summary>
        /// Separators are always written, so a Title of "Leeds" with empty PostalTown and County
        /// yields "Leeds, , ".
        /// </summary>
        public string AutomationHelpText
        {
            get
            {
                return $"{Title}, {PostalTown}, {County}";
            }
        }

        /// <summary>
        /// Realm needs a parameterless constructor to materialize stored objects.
        /// </summary>
        [Preserve]
        public GooglePlaceDetails()
        {
            
        }

        /// <summary>
        /// Json.NET binds this parameter by name, so the JSON being read must hold a "result"
        /// object. The object is unmanaged here, so each assignment goes to a backing field and
        /// raises a change event.
        /// </summary>
        [JsonConstructor]
        public GooglePlaceDetails(JObject result)
        {
            
            PlaceId = (string)result.GetValue("place_id");

            // If address_components is absent, the cast gives null and the ToObject call throws.
            var components = (JArray)result.GetValue("address_components");
            var addresscomponents = components.ToObject<List<AddressComponent>>();
            string county = string.Empty;
            string postal_town = string.Empty;
            string locality = string.Empty;
            // One component can match several types. A later component of the same type overwrites
            // an earlier one, and a type that never appears leaves its value empty.
            foreach (var address_component in addresscomponents)
            {
                if (address_component.Types.Contains("administrative_area_level_1"))
                {
                    county = address_component.LongName;
                }
                if (address_component.Types.Contains("locality"))
                {
                    locality = address_component.LongName;
                }
                if (address_component.Types.Contains("postal_town"))
                {
                    postal_town = address_component.LongName;
                }
            }
            //If postal_town wasn't found, use the locality instead.
            if (postal_town == string.Empty) postal_town = locality;
            // Title takes the locality and not a place name. Example: with locality "Soho" and no
            // postal_town, both Title and PostalTown become "Soho", and TitlePostalTown gives
            // "Soho, Soho".
            County = LocaleHelper.GetTranslatedCounty(county);
            Title = locality;
            PostalTown = postal_town;
            // The explicit double casts throw if geometry, location, lat or lng is missing.
            var geometry = (JObject)result.GetValue("geometry");
            var location = (JObject)geometry.GetValue("location");
            Lat = (double)location.GetValue("lat");
            Lng = (double)location.GetValue("lng");
        }
    }

}
