using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkKioskTemplates")]
    public class ParkKioskTemplateDto
    {
        [Key]
        public Guid IdParkKioskTemplates { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Revision is a plain int, and nothing here increments it when DocumentJson changes.
        /// </summary>
        public int Revision { get; set; }

        public string DocumentJson { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
