using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CanteenMenuPlates")]
    public class CanteenMenuPlateDto
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Links a menu to a plate on one Date through two Guid keys.
        /// </summary>
        public Guid IdCanteenMenu { get; set; }

        public Guid IdCanteenPlates { get; set; }

        public DateTime Date { get; set; }

        public int SubmenuNumber { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
