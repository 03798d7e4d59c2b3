using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Department")]
    public class DepartmentDto
    {
        [Key]
        public Guid IdDepartment { get; set; }

        /// <summary>
        /// This is a parent link within the same table, and null means there is no parent; this
        /// type does not prevent parent cycles.
        /// </summary>
        public Guid? IdFather { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
