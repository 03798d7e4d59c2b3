using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CanteenMenu")]
    public class CanteenMenuDto
    {
        [Key]
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool AllowSelectIndividualPlates { get; set; }

        /// <summary>
        /// StartTime and EndTime are DateTime values, and this type does not require StartTime to
        /// come before EndTime.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
