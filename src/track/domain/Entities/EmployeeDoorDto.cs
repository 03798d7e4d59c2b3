using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Pairs one employee with one door through Guid values.
    /// </summary>
    [Table("EmployeesDoors")]
    public class EmployeeDoorDto
    {
        [Key]
        public Guid IdEmployeesDoors { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdDoor { get; set; }
    }
}
