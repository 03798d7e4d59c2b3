using System;
using System.Collections.Generic;
using track.application.Dtos.Aggregates;
using track.domain.Entities;

namespace track.application.Interfaces
{
    public interface IWorkResumeRepository
    {
        /// <summary>
        /// Every include flag defaults to true.
        /// </summary>
        List<WorkResumeAggregateDto> GetWorkResumeAggregate(List<Guid> idEmployees, DateTime startDate, DateTime endDate, bool includeAbsences = true, bool includeVacations = true, bool includeUnjustifiedExits = true, bool includeUnjustifiedLates = true, bool includeWorkSchedules = true, bool includeBalances = true, bool includeBalanceClosing = true);

        List<WorkResumeExtraHourDto> GetWorkResumeExtraHoursListDto(List<Guid> idWorkResumes);
    }
}
