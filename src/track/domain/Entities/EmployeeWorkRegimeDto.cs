using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesWorkRegime")]
    public class EmployeeWorkRegimeDto
    {
        [Key]
        public Guid IdEmployeesWorkRegime { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime StartDate { get; set; }

        public bool IsActive { get; set; }

        /// <summary>The days a week the regime asks the employee to be present.</summary>
        public int PresenceDaysPerWeek { get; set; }
    }
}
