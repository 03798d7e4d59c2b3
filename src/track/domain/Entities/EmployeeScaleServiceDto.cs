using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesScalesServices")]
    public class EmployeeScaleServiceDto
    {
        [Key]
        public Guid IdEmployeesScalesServices { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid Id_ScalesServices { get; set; }

        /// <summary>
        /// This is a plain int, and this type sets no range on it.
        /// </summary>
        public int Percentage { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
