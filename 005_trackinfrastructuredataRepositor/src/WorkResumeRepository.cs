using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.application.Models;
using track.domain.Constants;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    /// <summary>The work-day summaries with what they refer to, read through the CRUD service.</summary>
    public sealed class WorkResumeRepository : IWorkResumeRepository
    {
        private readonly ICrudService _crud;

        public WorkResumeRepository(ICrudService crud)
        {
            _crud = crud;
        }

        /// <summary>The include flags ask for parts this aggregate does not hold; they change nothing here.</summary>
        public List<WorkResumeAggregateDto> GetWorkResumeAggregate(List<Guid> idEmployees, DateTime start, DateTime end,
            bool includeAbsences = false, bool includeVacations = false, bool includeUnjustifiedExits = false,
            bool includeUnjustifiedLates = false, bool includeWorkSchedules = false, bool includeBalances = false,
            bool includeBalanceClosing = false)
        {
            List<WorkResumeDto> resumes = _crud.GetByFilters<WorkResumeDto>(
                    new[] { CrudFilter.In("IdEmployee", idEmployees), CrudFilter.Between("Date", start.Date, AppConstants.GetEndDay(end)) },
                    CrudOrderBy.Ascending("IdEmployee"), CrudOrderBy.Ascending("Date"))
                .Where(resume => resume.DeletedAt == null).ToList();
            Dictionary<Guid, EmployeeDto> employees = _crud.GetByFilter<EmployeeDto>(CrudFilter.In("IdEmployees", idEmployees)).ToDictionary(employee => employee.IdEmployees);
            Dictionary<Guid, DepartmentDto> departments = _crud.GetAll<DepartmentDto>().ToDictionary(department => department.IdDepartment);
            Dictionary<Guid, ScheduleDto> schedules = _crud.GetAll<ScheduleDto>().ToDictionary(schedule => schedule.IdSchedules);
            Dictionary<Guid, WorkInformationDto> information = _crud.GetAll<WorkInformationDto>().ToDictionary(item => item.IdWorkInformation);

            return resumes.Select(resume =>
            {
                EmployeeDto employee = employees.GetValueOrDefault(resume.IdEmployee);
                return new WorkResumeAggregateDto
                {
                    WorkResume = resume,
                    Employee = employee,
                    Department = employee == null ? null : departments.GetValueOrDefault(employee.IdDepartment),
                    Schedule = schedules.GetValueOrDefault(resume.IdSchedule),
                    WorkInformation = information.GetValueOrDefault(resume.IdWorkInformation)
                };
            }).ToList();
        }
    }
}
