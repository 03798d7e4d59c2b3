using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesDataChanged")]
    public class EmployeeDataChangedDto
    {
        [Key]
        public Guid IdEmployeesDataChanged { get; set; }

        public Guid IdEmployees { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// OldValue and Value are stored as text whatever the real type of the field.
        /// </summary>
        public string OldValue { get; set; }

        public string Value { get; set; }

        public bool Approved { get; set; }

        /// <summary>
        /// This is the Guid of a user, not of an employee.
        /// </summary>
        public Guid IdUsers { get; set; }
    }
}
