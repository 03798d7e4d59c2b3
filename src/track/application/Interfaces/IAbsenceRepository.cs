using System;
using System.Collections.Generic;
using track.application.Dtos.Aggregates;

namespace track.application.Interfaces
{
    /// <summary>
    /// Absences of the given employees between the dates, each with its reason.
    /// </summary>
    public interface IAbsenceRepository
    {
        List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(List<Guid> idEmployees, DateTime startDate, DateTime endDate, Guid? idReason = null, int approvedBySuperior = 0, int approved = 0, bool startInPeriod = false);
    }
}
