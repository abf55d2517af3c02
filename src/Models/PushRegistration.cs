/*
 * Data for registering a device for push: token, device, platform, language, alert options and the
 * coordinates to watch.
 */
using BrasaNix.Models.Enums;
using System.Collections.Generic;

namespace BrasaNix.Models {
    public class PushRegistration 
    {

        public PushRegistration()
        {
        }

        public string PushToken { get; set; }

        public string DeviceId { get; set; }

        public DevicePlatformEnum DevicePlatform { get; set; }

        public Language Language { get; set; }

        public bool FireProhibition { get; set; }

        /// <summary>
        /// These three indices are nullable, so each can be null instead of a number.
        /// </summary>
        public int? RiskIndex { get; set; }

        public int? FwiDailyIndex { get; set; }

        public int? GrassIndex { get; set; }

        public IEnumerable<PushCoordinates> Coordinates { get; set; }
    }
}
