using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeSuperior")]
    public class EmployeeSuperiorDto
    {
        [Key]
        public Guid IdEmployeeSuperior { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdEmployeesSuperior { get; set; }

        /// <summary>
        /// Level is a number and TypeOfLevel is text, and this type ties neither to a fixed set.
        /// </summary>
        public int Level { get; set; }

        public string TypeOfLevel { get; set; }
    }
}
