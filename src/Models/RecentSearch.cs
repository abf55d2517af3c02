/*
 * Realm-stored record of a searched place with star and user-name options. Each persisted property
 * has two modes. While the object is unmanaged it reads and writes a private field and raises
 * PropertyChanged itself. Once managed, it reads and writes the realm column of the same name. The
 * nested RealmHelper creates instances and copies the private fields into the realm when the
 * object becomes managed. TitlePostalTown and AutomationHelpText are computed from the stored
 * values and are not stored.
 */
using System;
using Realms;
using PropertyChanged;

namespace BrasaNix.Models
{
    /// <summary>
    /// WovenAttribute ties the type to RealmHelper, which creates instances and copies their values
    /// into the realm.
    /// </summary>
    [Realms.PreserveAttribute(true, false)]
    [Realms.WovenAttribute(typeof(RecentSearch.RealmHelper))]
    public class RecentSearch : Realms.RealmObject, IPlace
    {
        /// <summary>
        /// Backing fields hold values only until the object is managed. After that, the realm holds
        /// the values and these fields are no longer read.
        /// </summary>
        private DateTimeOffset _addedDate;
        private bool _isStar;
        /// <summary>
        /// Starts as an empty string rather than null, so a new object already has a non-null name
        /// to copy.
        /// </summary>
        private string _userDefinedName = "";
        private string _title;
        private string _county;
        private string _country;
        private double _lat;
        private double _lng;
        private string _placeId;
        private string _postalTown;

        /// <summary>
        /// DoNotNotify keeps the PropertyChanged weaver from adding its own notification, because
        /// the setter raises PropertyChanged itself in the unmanaged branch.
        /// </summary>
        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public DateTimeOffset AddedDate
        {
            get
            {
                // The string key must match the property name, because it selects the realm
                // column.
                if (IsManaged)
                {
                    return (DateTimeOffset)GetValue("AddedDate");
                }
                return _addedDate;
            }
            set
            {
                // Unmanaged objects notify here. Managed writes rely on SetValue and raise nothing
                // in this method.
                if (!IsManaged)
                {
                    _addedDate = value;
                    RaisePropertyChanged("AddedDate");
                    return;
                }
                SetValue("AddedDate", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public bool IsStar
        {
            get
            {
                if (IsManaged)
                {
                    return (bool)GetValue("IsStar");
                }
                return _isStar;
            }
            set
            {
                if (!IsManaged)
                {
                    _isStar = value;
                    RaisePropertyChanged("IsStar");
                    return;
                }
                SetValue("IsStar", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string UserDefinedName
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("UserDefinedName");
                }
                return _userDefinedName;
            }
            set
            {
                if (!IsManaged)
                {
                    _userDefinedName = value;
                    RaisePropertyChanged("UserDefinedName");
                    return;
                }
                SetValue("UserDefinedName", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Title
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("Title");
                }
                return _title;
            }
            set
            {
                if (!IsManaged)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                    return;
                }
                SetValue("Title", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string County
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("County");
                }
                return _county;
            }
            set
            {
                if (!IsManaged)
                {
                    _county = value;
                    RaisePropertyChanged("County");
                    return;
                }
                SetValue("County", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Country
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("Country");
                }
                return _country;
            }
            set
            {
                if (!IsManaged)
                {
                    _country = value;
                    RaisePropertyChanged("Country");
                    return;
                }
                SetValue("Country", value);
            }
        }

        /// <summary>
        /// Lat and Lng default to 0.0, which CopyToRealm treats as unset when skipping defaults.
        /// </summary>
        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public double Lat
        {
            get
            {
                if (IsManaged)
                {
                    return (double)GetValue("Lat");
                }
                return _lat;
            }
            set
            {
                if (!IsManaged)
                {
                    _lat = value;
                    RaisePropertyChanged("Lat");
                    return;
                }
                SetValue("Lat", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public double Lng
        {
            get
            {
                if (IsManaged)
                {
                    return (double)GetValue("Lng");
                }
                return _lng;
            }
            set
            {
                if (!IsManaged)
                {
                    _lng = value;
                    RaisePropertyChanged("Lng");
                    return;
                }
                SetValue("Lng", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string PlaceId
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("PlaceId");
                }
                return _placeId;
            }
            set
            {
                if (!IsManaged)
                {
                    _placeId = value;
                    RaisePropertyChanged("PlaceId");
                    return;
                }
                SetValue("PlaceId", value);
            }
        }

        [DoNotNotify]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string PostalTown
        {
            get
            {
                if (IsManaged)
                {
                    return (string)GetValue("PostalTown");
                }
                return _postalTown;
            }
            set
            {
                if (!IsManaged)
                {
                    _postalTown = value;
                    RaisePropertyChanged("PostalTown");
                    return;
                }
                SetValue("PostalTown", value);
            }
        }

        /// <summary>
        /// Example: Title "Park", PostalTown "Town", County "County" give "Park, Town, County". A
        /// null part leaves an empty slot between the commas.
        /// </summary>
        public string AutomationHelpText => $"{Title}, {PostalTown}, {County}";

        public string TitlePostalTown
        {
            get
            {
                // With both parts present the result is "Park, Town". Otherwise they are joined
                // without a separator, so only the present one shows, or an empty string when both
                // are null or empty.
                if (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown))
                {
                    return Title + ", " + PostalTown;
                }
                return Title + PostalTown;
            }
        }

        /// <summary>
        /// Parameterless constructor that RealmHelper.CreateInstance calls.
        /// </summary>
        [Realms.PreserveAttribute()]
        public RecentSearch()
        {
        }
        /// <summary>
        /// Copies six fields from the place. Country, IsStar, UserDefinedName and AddedDate keep
        /// their defaults: null, false, "" and the default DateTimeOffset.
        /// </summary>
        public RecentSearch(IPlace details)
        {
            Title = details.Title;
            County = details.County;
            Lat = details.Lat;
            Lng = details.Lng;
            PlaceId = details.PlaceId;
            PostalTown = details.PostalTown;
        }

        /// <summary>
        /// Per-type helper that the Realm attributes point to.
        /// </summary>
        private class RealmHelper : Realms.Weaving.IRealmObjectHelper
        {
            Realms.IRealmObjectBase Realms.Weaving.IRealmObjectHelper.CreateInstance() => new global::BrasaNix.Models.RecentSearch();
            /// <summary>
            /// Returns null, so this helper supplies no accessor of its own.
            /// </summary>
            Realms.ManagedAccessor Realms.Weaving.IRealmObjectHelper.CreateAccessor() => null;

            /// <summary>
            /// Reads the private fields and writes them through the public setters, which store
            /// into the realm once the object is managed. With skipDefaults, fields still at their
            /// default are left out.
            /// </summary>
            [Realms.PreserveAttribute()]
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (RecentSearch)instance;

                // AddedDate has no default check, so it is copied in every case.
                typedInstance.AddedDate = typedInstance._addedDate;

                // IsStar is skipped under skipDefaults only when it is false.
                if (!skipDefaults || typedInstance._isStar != false)
                {
                    typedInstance.IsStar = typedInstance._isStar;
                }

                // Null strings are skipped under skipDefaults. Because UserDefinedName starts as
                // "", it is copied unless it was set to null.
                if (!skipDefaults || typedInstance._userDefinedName != null)
                {
                    typedInstance.UserDefinedName = typedInstance._userDefinedName;
                }

                if (!skipDefaults || typedInstance._title != null)
                {
                    typedInstance.Title = typedInstance._title;
                }

                if (!skipDefaults || typedInstance._county != null)
                {
                    typedInstance.County = typedInstance._county;
                }

                if (!skipDefaults || typedInstance._country != null)
                {
                    typedInstance.Country = typedInstance._country;
                }

                // A coordinate of exactly 0.0 counts as default here and is skipped under
                // skipDefaults.
                if (!skipDefaults || typedInstance._lat != default(double))
                {
                    typedInstance.Lat = typedInstance._lat;
                }

                if (!skipDefaults || typedInstance._lng != default(double))
                {
                    typedInstance.Lng = typedInstance._lng;
                }

                if (!skipDefaults || typedInstance._placeId != null)
                {
                    typedInstance.PlaceId = typedInstance._placeId;
                }

                if (!skipDefaults || typedInstance._postalTown != null)
                {
                    typedInstance.PostalTown = typedInstance._postalTown;
                }
            }

            /// <summary>
            /// Returns false with a null value, so the type has no primary key.
            /// </summary>
            [Realms.PreserveAttribute()]
            public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = Realms.RealmValue.Null;
                return false;
            }

            [Realms.PreserveAttribute()]
            public RealmHelper()
            {
            }
        }
    }
}
