using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeSkill")]
    public class EmployeeSkillDto
    {
        [Key]
        public Guid IdEmployeeSkill { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdSkill { get; set; }

        /// <summary>
        /// Only an end date is kept, and this row has no start date.
        /// </summary>
        public DateTime DateEnd { get; set; }
    }
}
