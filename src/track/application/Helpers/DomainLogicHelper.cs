using System;
using System.Collections.Generic;
using System.Linq;
using track.domain;

namespace track.application.Helpers
{
    public static class DomainLogicHelper
    {
        /// <summary>The ids as quoted SQL literals for an IN list, e.g. 'a…','b…'; empty for no ids.</summary>
        public static string ListGuidToStringSql(List<Guid> ids)
        {
            return string.Join(",", (ids ?? new List<Guid>()).Select(id => "'" + id + "'"));
        }

        /// <summary>
        /// The extra-hour types that only record when the hours were worked (at night, on
        /// Saturdays, Sundays or holidays) alongside the overtime itself; they are left out where
        /// approved overtime is counted or exported.
        /// </summary>
        public static bool IsTypeExtraHoursToIgnoreApproved(Guid idTypeExtraHours)
        {
            return idTypeExtraHours == AppIdentifiers.idTypeExtraHoursNocturnal
                || idTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnSaturdays
                || idTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnSundays
                || idTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnHolidays;
        }
    }
}
