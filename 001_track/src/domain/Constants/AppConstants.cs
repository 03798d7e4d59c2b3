using System;

namespace track.domain.Constants
{
    public static class AppConstants
    {
        /// <summary>The last second of the date's day (23:59:59).</summary>
        public static DateTime GetEndDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }
    }
}
