using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeProfile")]
    public class EmployeeProfileDto
    {
        [Key]
        public Guid IdEmployeeProfile { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdProfile { get; set; }

        public DateTime DataInit { get; set; }

        /// <summary>
        /// DataEnd is non-nullable, so every period needs an end value, and nothing here orders it
        /// after DataInit.
        /// </summary>
        public DateTime DataEnd { get; set; }
    }
}
