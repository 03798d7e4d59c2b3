using System;
using System.Globalization;

namespace track.application.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>The date as SQL text read as year, month, day under SET DATEFORMAT ymd.</summary>
        public static string DateTimeToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public static string DateTimeNowToString()
        {
            return DateTimeToString(DateTime.Now);
        }

        /// <summary>A duration as "HH:mm" of whole hours, which may pass 24: 26 h 5 min gives "26:05", -90 min "-01:30".</summary>
        public static string TimeSpanToHourFormat(TimeSpan value)
        {
            TimeSpan duration = value.Duration();
            return (value < TimeSpan.Zero ? "-" : "") + ((int)duration.TotalHours).ToString("00") + ":" + duration.Minutes.ToString("00");
        }
    }
}
