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
    }
}
