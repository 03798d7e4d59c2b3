using System;

namespace track.domain.Constants
{
    /// <summary>Date limits shared by the calculations.</summary>
    public static partial class AppConstants
    {
        /// <summary>The last second of the date's day.</summary>
        public static DateTime GetEndDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }
    }
}
