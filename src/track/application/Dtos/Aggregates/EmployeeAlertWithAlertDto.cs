using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>An employee's alert link with its alert.</summary>
    public class EmployeeAlertWithAlertDto
    {
        public AlertDto Alert { get; set; }

        public EmployeeAlertDto EmployeeAlert { get; set; }
    }
}
