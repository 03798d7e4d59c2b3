using System;
using System.Collections.Generic;
using System.Linq;
using track.domain.Entities;
using track.domain.Helpers;

namespace track.application.Helpers
{
    public static class ExtraHoursCharacterizedSummaryFormatter
    {
        /// <summary>
        /// The extra hours processed on the day, each as its type's description and quantity, e.g.
        /// "1.ª hora: 01:30; Noturno: 00:45". Empty when there are none.
        /// </summary>
        public static string BuildForDay(List<ExtraHourDto> extraHours, DateTime day, List<TypeExtraHourDto> types)
        {
            if (extraHours == null)
                return string.Empty;
            return string.Join("; ", extraHours.Where(x => x.DateOfProccess.Date == day.Date).Select(x =>
                (types?.FirstOrDefault(t => t.IdTypeExtraHours == x.IdTypeExtraHours)?.Description ?? string.Empty) + ": " + Conversions.GetDouble(x.Quantity).HoursToHourFormat()));
        }
    }
}
