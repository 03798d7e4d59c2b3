using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("BreakType")]
    public class BreakTypeDto
    {
        [Key]
        public Guid IdBreakType { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// A duration is held here as a DateTime rather than a TimeSpan.
        /// </summary>
        public DateTime DefaultDuration { get; set; }
    }
}
