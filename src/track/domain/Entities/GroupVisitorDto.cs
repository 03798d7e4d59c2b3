using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Holds one IdGroups–IdVisitors pair; nothing here rejects duplicate pairs.
    /// </summary>
    [Table("GroupsVisitors")]
    public class GroupVisitorDto
    {
        [Key]
        public Guid IdGroupsVisitors { get; set; }

        public Guid IdGroups { get; set; }

        public Guid IdVisitors { get; set; }
    }
}
