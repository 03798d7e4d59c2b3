using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeTrainingTarget")]
    public class EmployeeTrainingTargetDto
    {
        [Key]
        public Guid IdEmployeeTrainingTarget { get; set; }

        public Guid IdEmployee { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// The minutes are for one Year; for example, 1200 means twenty hours in that year.
        /// </summary>
        public int RequiredMinutes { get; set; }
    }
}
