using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesSalary")]
    public class EmployeeSalaryDto
    {
        [Key]
        public Guid IdEmployeesSalary { get; set; }

        public Guid IdSalaryType { get; set; }

        public Guid IdEmployees { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// A decimal keeps base-ten amounts exact.
        /// </summary>
        public decimal Value { get; set; }
    }
}
