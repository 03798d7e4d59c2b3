using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Lookup row with only a key and a name.
    /// </summary>
    [Table("SystemAuditType")]
    public class SystemAuditTypeDto
    {
        [Key]
        public Guid IdSystemAuditType { get; set; }

        public string Name { get; set; }
    }
}
