using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Employees")]
    public class EmployeeDto
    {
        [Key]
        public Guid IdEmployees { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }

        public Guid IdDepartment { get; set; }

        public Guid City { get; set; }

        public bool Enable { get; set; }

        public int TypeOfApproval { get; set; }

        public string RhEmployeeNumber { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
