using System;
using track.domain;

namespace track.application.Helpers
{
    public static class DomainLogicHelper
    {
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
