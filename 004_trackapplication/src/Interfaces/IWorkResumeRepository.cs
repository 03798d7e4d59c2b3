using System;
using System.Collections.Generic;
using track.application.Dtos.Aggregates;

namespace track.application.Interfaces
{
    public interface IWorkResumeRepository
    {
        /// <summary>
        /// The employees' work-day summaries from start to end (by day, inclusive), ordered by
        /// employee and date, with their employee, department, schedule and work information.
        /// </summary>
        List<WorkResumeAggregateDto> GetWorkResumeAggregate(List<Guid> idEmployees, DateTime start, DateTime end,
            bool includeAbsences = false, bool includeVacations = false, bool includeUnjustifiedExits = false,
            bool includeUnjustifiedLates = false, bool includeWorkSchedules = false, bool includeBalances = false,
            bool includeBalanceClosing = false);
    }
}
