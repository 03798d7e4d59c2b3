using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Join row linking one user to one department.
    /// </summary>
    [Table("UsersDepartment")]
    public class UserDepartmentDto
    {
        [Key]
        public Guid IdUsersDepartment { get; set; }

        public Guid IdUsers { get; set; }

        public Guid IdDepartment { get; set; }
    }
}
