using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesAlerts")]
    public class EmployeeAlertDto
    {
        [Key]
        public Guid IdEmployeesAlerts { get; set; }

        public Guid IdAlerts { get; set; }

        public Guid IdEmployees { get; set; }

        /// <summary>
        /// A null LastProcess means no process time is stored yet.
        /// </summary>
        public DateTime? LastProcess { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
