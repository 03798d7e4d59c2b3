using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class AbsenceRepository : IAbsenceRepository
    {
        private readonly GenericRepository _repository;

        public AbsenceRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// The employees' absences with their reasons, in start order: those that overlap
        /// startDate..endDate, or with startInPeriod those that start in it (so an absence is
        /// exported once). idReason keeps one reason; approvedBySuperior and approved set to 1 keep
        /// only the absences so approved, 0 keeps all.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonListDto(List<Guid> idEmployees, DateTime startDate, DateTime endDate, Guid? idReason = null, int approvedBySuperior = 0, int approved = 0, bool startInPeriod = false)
        {
            if (idEmployees == null || idEmployees.Count == 0)
                return new List<AbsenceWithReasonDto>();
            string query = "SELECT a.*, r.* FROM Absences a JOIN Reasons r ON r.idReasons = a.reason WHERE a.idEmployees IN @idEmployees"
                + (startInPeriod ? " AND a.startDate BETWEEN @startDate AND @endDate" : " AND a.startDate <= @endDate AND a.endDate >= @startDate")
                + (idReason.HasValue ? " AND a.reason = @idReason" : "")
                + (approvedBySuperior == 1 ? " AND a.approvedBySuperior = 1" : "")
                + (approved == 1 ? " AND a.approved = 1" : "")
                + " ORDER BY a.startDate";
            return _repository.QueryMultipleObjects(
                query,
                new[] { typeof(AbsenceDto), typeof(ReasonDto) },
                objects => new AbsenceWithReasonDto { Absence = (AbsenceDto)objects[0], Reason = (ReasonDto)objects[1] },
                new { idEmployees, startDate, endDate, idReason },
                "idReasons").ToList();
        }
    }
}
