using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Join row linking a visitor to a door by Guid.
    /// </summary>
    [Table("VisitorsDoors")]
    public class VisitorDoorDto
    {
        [Key]
        public Guid IdVisitorsDoors { get; set; }

        public Guid IdVisitors { get; set; }

        public Guid IdDoor { get; set; }
    }
}
