using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Pairs an employee with an RfidCards row, and the same pair may appear twice.
    /// </summary>
    [Table("EmployeesRfidCards")]
    public class EmployeeRfidCardDto
    {
        [Key]
        public Guid IdEmployeesRfidCards { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdRfidCards { get; set; }
    }
}
