using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    /// <summary>Reads the work-resume days (the recalculated work-day summaries) and their extra-hour records.</summary>
    public class WorkResumeRepository : IWorkResumeRepository
    {
        private readonly GenericRepository _repository;

        public WorkResumeRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// The employees' days from startDate to endDate (both included), not deleted, in date
        /// order. includeWorkSchedules joins the day's schedule. The other includes name parts
        /// (absences, vacations, unjustified exits and lates, balances and their closing) that this
        /// aggregate does not carry, so they change nothing.
        /// </summary>
        public List<WorkResumeAggregateDto> GetWorkResumeAggregate(List<Guid> idEmployees, DateTime startDate, DateTime endDate, bool includeAbsences = true, bool includeVacations = true, bool includeUnjustifiedExits = true, bool includeUnjustifiedLates = true, bool includeWorkSchedules = true, bool includeBalances = true, bool includeBalanceClosing = true)
        {
            if (idEmployees == null || idEmployees.Count == 0)
                return new List<WorkResumeAggregateDto>();
            // Each part starts at its key column, the first of its table, where Dapper splits the
            // row; a part whose key is null (no joined row) comes back null.
            string query = @"
                SELECT wr.*, e.*, d.*, s.*, wi.*
                FROM WorkResume wr
                JOIN Employees e ON e.idEmployees = wr.idEmployee
                LEFT JOIN Department d ON d.idDepartment = e.idDepartment
                LEFT JOIN Schedules s ON s.idSchedules = wr.idSchedule AND @includeWorkSchedules = 1
                LEFT JOIN WorkInformation wi ON wi.idWorkInformation = wr.idWorkInformation
                WHERE wr.deletedAt IS NULL AND wr.idEmployee IN @idEmployees AND wr.date BETWEEN @startDate AND @endDate
                ORDER BY wr.date, e.number";
            return _repository.QueryMultipleObjects(
                query,
                new[] { typeof(WorkResumeDto), typeof(EmployeeDto), typeof(DepartmentDto), typeof(ScheduleDto), typeof(WorkInformationDto) },
                objects => new WorkResumeAggregateDto
                {
                    WorkResume = (WorkResumeDto)objects[0],
                    Employee = (EmployeeDto)objects[1],
                    Department = (DepartmentDto)objects[2] ?? new DepartmentDto(),
                    Schedule = (ScheduleDto)objects[3],
                    WorkInformation = (WorkInformationDto)objects[4] ?? new WorkInformationDto()
                },
                new { idEmployees, startDate, endDate, includeWorkSchedules },
                "idEmployees,idDepartment,idSchedules,idWorkInformation").ToList();
        }

        public List<WorkResumeExtraHourDto> GetWorkResumeExtraHoursListDto(List<Guid> idWorkResumes)
        {
            if (idWorkResumes == null || idWorkResumes.Count == 0)
                return new List<WorkResumeExtraHourDto>();
            return _repository.QueryCustom<WorkResumeExtraHourDto>(
                "SELECT * FROM WorkResumeExtraHours WHERE idWorkResume IN @idWorkResumes ORDER BY extraHours",
                new { idWorkResumes }).ToList();
        }
    }
}
