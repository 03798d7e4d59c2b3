using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Interfaces;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class HourPackageRepository : IHourPackageRepository
    {
        private readonly GenericRepository _repository;

        public HourPackageRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>The employees' daily hour-package resumes from startDate to endDate (both included), in date order.</summary>
        public List<HourPackageResumeDto> GetHourPackageResumeListDto(List<Guid> idEmployees, DateTime startDate, DateTime endDate)
        {
            // Without employees no query runs, and the result is empty.
            if (idEmployees == null || idEmployees.Count == 0)
                return new List<HourPackageResumeDto>();
            // Dapper expands the list into one IN parameter per id. BETWEEN includes both dates.
            return _repository.QueryCustom<HourPackageResumeDto>(
                "SELECT * FROM HoursPackageResume WHERE idEmployee IN @idEmployees AND date BETWEEN @startDate AND @endDate ORDER BY date",
                new { idEmployees, startDate, endDate }).ToList();
        }
    }
}
