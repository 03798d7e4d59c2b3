using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Groups")]
    public class GroupDto
    {
        [Key]
        public Guid IdGroups { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Code is a free string; this class enforces no uniqueness or length on it.
        /// </summary>
        public string Code { get; set; }

        public string Description { get; set; }

        public bool Enable { get; set; }

        public Guid IdResp { get; set; }
    }
}
