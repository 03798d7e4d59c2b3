using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>
    /// A work-resume day with its employee, the employee's department, the day's schedule (null
    /// when it names none) and its work information (empty when it names none).
    /// </summary>
    public class WorkResumeAggregateDto
    {
        public WorkResumeDto WorkResume { get; set; }

        public EmployeeDto Employee { get; set; }

        public DepartmentDto Department { get; set; }

        public ScheduleDto Schedule { get; set; }

        public WorkInformationDto WorkInformation { get; set; }
    }
}
