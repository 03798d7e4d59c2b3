using track.domain.Entities;

namespace track.application.Models
{
    /// <summary>A due employee alert with its alert, employee and department name.</summary>
    public class EmployeeAlertProcessingModel
    {
        public EmployeeAlertDto EmployeeAlert { get; set; }

        public AlertDto Alert { get; set; }

        public EmployeeDto Employee { get; set; }

        public string DepartmentName { get; set; }
    }
}
