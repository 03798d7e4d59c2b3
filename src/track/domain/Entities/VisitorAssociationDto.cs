using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VisitorsAssociations")]
    public class VisitorAssociationDto
    {
        [Key]
        public Guid IdVisitorsAssociations { get; set; }

        /// <summary>
        /// Ints, unlike the Guid key, so they cannot hold a Guid id.
        /// </summary>
        public int IdAssociationVisitor { get; set; }

        public int IdVisitorMaster { get; set; }
    }
}
