using System;
using System.Globalization;

namespace track.domain.Helpers
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// "HH:mm", zero-padded. With includeDays a duration stored on 2000-01-01 counts its whole
        /// days as hours, so 2000-01-02 01:30 gives "25:30".
        /// </summary>
        public static string DateTimeToStringOnlyHourAbbreviated(this DateTime value, bool includeDays = false)
        {
            int hours = includeDays && value.Year == 2000 ? (int)(value - new DateTime(2000, 1, 1)).TotalHours : value.Hour;
            return hours.ToString("00") + ":" + value.Minute.ToString("00");
        }

        /// <summary>The date as the portal shows it: "dd/MM/yyyy".</summary>
        public static string DateTimeToStringToShowToUser(this DateTime value)
        {
            return value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>Decimal hours as "HH:mm", minutes rounded: 1.5 gives "01:30".</summary>
        public static string HoursToHourFormat(this double hours)
        {
            int minutes = (int)Math.Round(Math.Abs(hours) * 60);
            return (hours < 0 ? "-" : "") + (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
        }
    }
}
