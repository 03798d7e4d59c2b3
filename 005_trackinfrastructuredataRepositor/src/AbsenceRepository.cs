using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.application.Models;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    /// <summary>The absences with their reasons, read through the CRUD service.</summary>
    public sealed class AbsenceRepository : IAbsenceRepository
    {
        private readonly ICrudService _crud;

        public AbsenceRepository(ICrudService crud)
        {
            _crud = crud;
        }

        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(List<Guid> idEmployees, DateTime start, DateTime end,
            Guid? idReason = null, int approvedBySuperior = 0, int approved = 1, bool overlapping = true)
        {
            Dictionary<Guid, ReasonDto> reasons = _crud.GetAll<ReasonDto>().ToDictionary(reason => reason.IdReasons);
            return _crud.GetByFilter<AbsenceDto>(CrudFilter.In("IdEmployees", idEmployees), CrudOrderBy.Ascending("StartDate"))
                .Where(absence => overlapping ? absence.StartDate <= end && absence.EndDate >= start : absence.StartDate >= start && absence.StartDate <= end)
                .Where(absence => (idReason == null || absence.Reason == idReason)
                    && (approved != 1 || absence.Approved) && (approvedBySuperior != 1 || absence.ApprovedBySuperior))
                .Select(absence => new AbsenceWithReasonDto { Absence = absence, Reason = reasons.GetValueOrDefault(absence.Reason) })
                .ToList();
        }
    }
}
