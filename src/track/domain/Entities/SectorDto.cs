using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Sectors")]
    public class SectorDto
    {
        [Key]
        public Guid IdSectors { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Plain flag; this class does not limit how many sectors set it.
        /// </summary>
        public bool LastSector { get; set; }

        public string CodeEticadata { get; set; }

        /// <summary>
        /// Both timestamps are nullable and stay null on a new instance.
        /// </summary>
        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
