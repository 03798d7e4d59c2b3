using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.domain.Entities;

namespace track.application.Helpers
{
    public static class EmployeeWorkRegimePresenceHelper
    {
        /// <summary>
        /// For each Monday-to-Sunday week of weeksStart..weeksStop that overlaps searchStart..searchStop,
        /// the days with clockings against the presence days the work regime in force that week
        /// asks for, e.g. "Sem. 14: 2/3 | Sem. 15: 3/3". The regimes come in StartDate order; weeks
        /// without a regime asking for presence are left out.
        /// </summary>
        public static string BuildWorkRegimePresenceSummary(List<WorkResumeAggregateDto> workResumes, List<EmployeeWorkRegimeDto> regimes, DateTime searchStart, DateTime searchStop, DateTime weeksStart, DateTime weeksStop)
        {
            var weeks = new List<string>();
            for (DateTime monday = weeksStart.Date; monday <= weeksStop; monday = monday.AddDays(7))
            {
                DateTime nextMonday = monday.AddDays(7);
                EmployeeWorkRegimeDto regime = regimes.LastOrDefault(x => x.StartDate < nextMonday);
                if (nextMonday <= searchStart.Date || monday > searchStop || regime == null || regime.PresenceDaysPerWeek <= 0)
                    continue;
                // A day counts as present when its first clocking slot is set (dated after 2007).
                int present = workResumes.Count(x => x.WorkResume.Date >= monday && x.WorkResume.Date < nextMonday && x.WorkResume.M1.Year > 2007);
                weeks.Add("Sem. " + BusinessCalendarHelper.GetWeekCalc(monday) + ": " + present + "/" + regime.PresenceDaysPerWeek);
            }
            return string.Join(" | ", weeks);
        }
    }
}
