using System;
using System.Data.SqlTypes;

namespace track.domain.Constants
{
    public static class AppConstants
    {
        /// <summary>The smallest date a SQL datetime column holds: the "no date" of a non-nullable date.</summary>
        public static DateTime GetMinimunDate()
        {
            return SqlDateTime.MinValue.Value;
        }

        /// <summary>The last second of the date's day.</summary>
        public static DateTime GetEndDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }
    }
}
