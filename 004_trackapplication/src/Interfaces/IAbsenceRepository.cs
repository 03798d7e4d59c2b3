using System;
using System.Collections.Generic;
using track.application.Dtos.Aggregates;

namespace track.application.Interfaces
{
    public interface IAbsenceRepository
    {
        /// <summary>
        /// The employees' absences that overlap start..end (or, with overlapping false, start in
        /// it), with their reasons, ordered by start: of one reason when idReason is given, only
        /// those approved by the superior when approvedBySuperior is 1, only approved ones when
        /// approved is 1.
        /// </summary>
        List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(List<Guid> idEmployees, DateTime start, DateTime end,
            Guid? idReason = null, int approvedBySuperior = 0, int approved = 1, bool overlapping = true);
    }
}
