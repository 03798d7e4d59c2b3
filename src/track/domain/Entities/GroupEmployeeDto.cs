using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Holds one IdGroups–IdEmployees pair; nothing here rejects duplicate pairs.
    /// </summary>
    [Table("GroupsEmployees")]
    public class GroupEmployeeDto
    {
        [Key]
        public Guid IdGroupsEmployees { get; set; }

        public Guid IdGroups { get; set; }

        public Guid IdEmployees { get; set; }
    }
}
