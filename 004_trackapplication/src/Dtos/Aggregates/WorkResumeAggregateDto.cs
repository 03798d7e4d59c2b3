using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>A work-day summary with its employee, department, schedule and work information.</summary>
    public class WorkResumeAggregateDto
    {
        public WorkResumeDto WorkResume { get; set; }

        public EmployeeDto Employee { get; set; }

        public DepartmentDto Department { get; set; }

        public ScheduleDto Schedule { get; set; }

        public WorkInformationDto WorkInformation { get; set; }
    }
}
