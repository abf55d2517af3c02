/*
 * Turns the API's timestamp strings into localized display text. Every method parses with the
 * exact invariant pattern yyyy-MM-ddTHH:mm:ss, so any other shape throws a FormatException. Names
 * then come from the UI culture. Several methods strip dots from abbreviated names and capitalize
 * the first letter. The period and hour helpers prepend a "kl." prefix only when the language is
 * Swedish.
 */
using BrasaNix.Models;
using System;
using System.Globalization;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Helpers
{
    public static class DateHelper
    {
        /// <summary>
        /// For an input at 14:00, this returns the day and month names, then the translated clock
        /// word, then "14".
        /// </summary>
        public static string GetHourlyForecastDateString(string dateString)
        {
            var date = DateTime.ParseExact(dateString, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            // Day and month names follow the UI language, like the methods below.
            return $"{date.ToString("dddd dd MMMM", CultureInfo.CurrentUICulture)} {AppResources.clock} {date:HH}";
        }

        public static string GetDailyForecastDateString(string dateString)
        {
            var date = DateTime.ParseExact(dateString, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            return date.ToString("dddd dd MMMM", CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Gives the abbreviated weekday, day and month with the first letter capitalized. Dots are
        /// not removed here.
        /// </summary>
        public static string GetHourlyTitleDate(string str)
        {
            var weekDayShortmonth = DateTime.ParseExact(str, "yyyy-MM-dd'T'HH:mm:ss",
                CultureInfo.InvariantCulture)
                .ToString("ddd dd MMM", CultureInfo.CurrentUICulture);

            return char.ToUpper(weekDayShortmonth[0]) + weekDayShortmonth.Substring(1); //big first letter
        }

        public static string GetStringForDatePeriod(PeriodForecastModel period)
        {
            // Only the hours of start and end are used, and the dates are ignored. For start 09:00
            // and end 15:00 the result is "09-15", or "kl. 09-15" in Swedish.
            var startDate = DateTime.ParseExact(period.StartDate, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            string startHour = startDate.Hour.ToString("00");

            var endDate = DateTime.ParseExact(period.EndDate, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            string endHour = endDate.Hour.ToString("00");
            return (LocaleHelper.CurrentLanguageIsSwedish() ? "kl. " : "") + startHour + "-" + endHour;
        }

        public static string GetShortDateString(string dateString, bool ignoreToday = false, bool addOneDay = false)
        {
            var date = DateTime.ParseExact(dateString, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

            // addOneDay is checked first, so the next day's date is shown even when the input is
            // today, and ignoreToday has no effect.
            if (addOneDay)
            {
                var dateNext = date.AddDays(1);
                // Removing dots drops the abbreviation periods that some cultures add to short day
                // and month names.
                var str = dateNext.ToString("ddd dd MMM", CultureInfo.CurrentUICulture).Replace(".", "");

                return Char.ToUpper(str[0]) + str.Substring(1); //big first letter
            }



            // Compares against the device's local date. A timestamp from today gives the
            // translated "today" text unless ignoreToday is true.
            if (date.Date == DateTime.Now.Date && !ignoreToday)
            {
                //display Today
                return AppResources.today;
            }

            // Any other day gets the same dot-free, capitalized short form as the addOneDay
            // branch, for its own date.
            var shortDateString = date.ToString("ddd dd MMM", CultureInfo.CurrentUICulture).Replace(".", "");

            //big first letter
            return Char.ToUpper(shortDateString[0]) + shortDateString.Substring(1);
        }

        public static string GetLongDateString(string dateString)
        {
            var date = DateTime.ParseExact(dateString, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            var str = date.ToString("dddd dd MMMM", CultureInfo.CurrentUICulture).Replace(".", "");

            return Char.ToUpper(str[0]) + str.Substring(1); //big first letter
        }

        public static string GetStringHoursFromDateTime(string dateString)
        {
            var date = DateTime.ParseExact(dateString, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            string str = date.Hour.ToString("00");
            // Uses a capital "Kl." prefix, unlike the lower-case prefix in GetStringForDatePeriod.
            // An input at 07:00 gives "Kl. 07" in Swedish and "07" otherwise.
            return (LocaleHelper.CurrentLanguageIsSwedish() ? "Kl. " : "") + str;
        }
    }
}
