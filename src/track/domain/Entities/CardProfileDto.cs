using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CardProfile")]
    public class CardProfileDto
    {
        [Key]
        public Guid IdCardProfile { get; set; }

        /// <summary>
        /// The price is held as a string, not a decimal.
        /// </summary>
        public string UnitPrice { get; set; }
    }
}
